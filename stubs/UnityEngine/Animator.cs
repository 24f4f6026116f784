// Stand-in for the Unity engine's Animator. A RuntimeAnimatorController is a resource listing its
// states, the first being the default; a state may list animation events and curves. While a state
// plays, its time runs at speed (0 freezes it), each event passed is sent to the object as Unity
// sends animation events, and each curve sets a float field of a component below the animator.
// Deactivating the object resets it to the default state.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public List<AnimatorState> states = new List<AnimatorState>();
    }

    public class AnimatorState
    {
        public string name;
        public float length = 1f;
        public bool loop;
        public List<AnimationEvent> events = new List<AnimationEvent>();
        public List<AnimationCurve> curves = new List<AnimationCurve>();
    }

    /// <summary>A float field of a component (by type name) on the child at path, keyed by [time, value] pairs.</summary>
    public class AnimationCurve
    {
        public string path;
        public string component;
        public string field;
        public List<float[]> keys = new List<float[]>();

        internal float Evaluate(float time)
        {
            for (int i = 1; i < keys.Count; i++)
            {
                if (time <= keys[i][0])
                {
                    float k = (time - keys[i - 1][0]) / (keys[i][0] - keys[i - 1][0]);
                    return keys[i - 1][1] + (keys[i][1] - keys[i - 1][1]) * Mathf.Clamp01(k);
                }
            }
            return keys[keys.Count - 1][1];
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        private RuntimeAnimatorController _controller;
        private AnimatorState _state;
        private float _time;
        private bool _fresh;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _controller; }
            set { _controller = value; _state = null; }
        }

        /// <summary>Stand-in only: the name of the playing state, for the host's screen.</summary>
        public string CurrentStateName { get { return _state == null ? "" : _state.name; } }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        /// <summary>Plays a state from normalizedTime; without one, a state already playing goes on.</summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (_controller == null) return;
            AnimatorState state = _controller.states.Find(s => StringToHash(s.name) == stateNameHash);
            if (state == null) return;
            if (state == _state && float.IsNegativeInfinity(normalizedTime)) return;
            _state = state;
            _time = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime * state.length;
            _fresh = true;
        }

        /// <summary>As in Unity, an animator whose object is deactivated starts again from its default state.</summary>
        internal override void Deactivated() { _state = null; }

        internal override void Tick(float deltaTime)
        {
            if (_state == null && _controller != null && _controller.states.Count > 0) Play(StringToHash(_controller.states[0].name));
            if (_state == null) return;
            float from = _fresh ? _time - 1E-06f : _time;
            _fresh = false;
            AnimatorState state = _state;
            float to = _time + deltaTime * speed;
            if (to <= from) return;
            if (state.loop && to >= state.length)
            {
                Fire(state, from, state.length);
                if (_state != state) return;
                from = -1E-06f;
                to -= state.length;
            }
            else if (!state.loop) to = Mathf.Min(to, state.length);
            _time = to;
            Fire(state, from, to);
            foreach (AnimationCurve curve in state.curves) Apply(curve, curve.Evaluate(_time));
        }

        void Apply(AnimationCurve curve, float value)
        {
            Transform target = transform.Find(curve.path);
            Component c = target == null ? null : target.gameObject.components.Find(x => x.GetType().Name == curve.component);
            FieldInfo f = c?.GetType().GetField(curve.field);
            if (f != null) f.SetValue(c, value);
        }

        void Fire(AnimatorState state, float from, float to)
        {
            foreach (AnimationEvent e in state.events.ToArray())
            {
                if (e.time > from && e.time <= to && _state == state) gameObject.SendMessage(e.functionName, e.intParameter);
            }
        }
    }
}
