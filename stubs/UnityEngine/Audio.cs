// Stand-in for the Unity engine's audio and particle components: an AudioSource keeps what it
// plays (nothing is heard); a ParticleSystem is alive for its duration after it was activated.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        private bool _paused;

        public void Play() { isPlaying = true; _paused = false; }
        public void Stop() { isPlaying = false; _paused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; _paused = true; } }
        public void UnPause() { if (_paused) { isPlaying = true; _paused = false; } }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        private float _startTime;

        internal override void Activated()
        {
            _startTime = Time.time;
            base.Activated();
        }

        public bool IsAlive(bool withChildren = true)
        {
            return gameObject.activeInHierarchy && Time.time - _startTime < duration;
        }
    }
}
