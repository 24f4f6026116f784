/*
 * Gives a fighter one AudioSource per SoundIndex on its own GameObject and plays, pauses or
 * resumes them by index. InitAudio must run before the others, since it creates the map they read.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fighter's sounds, one AudioSource each; silent while sound is off.
/// </summary>
public class AudioHandle : MonoBehaviour
{
    private Dictionary<SoundIndex, AudioSource> _sources;

    public void InitAudio(SoundData soundData)
    {
        _sources = new Dictionary<SoundIndex, AudioSource>();
        LoadAudio(soundData);
    }

    /// <summary>
    /// Puts the clips of another form in place of the current ones.
    /// </summary>
    public void LoadAudio(SoundData soundData)
    {
        foreach (SoundItem item in soundData.sounds)
        {
            AudioSource source;
            // Only an index with no source yet gets a new component. A later load therefore swaps
            // clips in place, and a sound left out of the new data keeps its old clip.
            if (!_sources.TryGetValue(item.index, out source))
            {
                source = gameObject.AddComponent<AudioSource>();
                _sources[item.index] = source;
            }
            source.clip = item.clip;
            source.loop = item.loop;
        }
    }

    public void PlaySound(SoundIndex soundIndex)
    {
        AudioSource source;
        if (SingletonMono<DataManager>.I.IsSoundOn && _sources.TryGetValue(soundIndex, out source))
        {
            source.Play();
        }
    }

    /// <summary>
    /// An index with no source is ignored.
    /// </summary>
    public void PauseSound(SoundIndex soundIndex)
    {
        AudioSource source;
        if (_sources.TryGetValue(soundIndex, out source))
        {
            source.Pause();
        }
    }

    public void ResumeSound(SoundIndex soundIndex)
    {
        AudioSource source;
        if (_sources.TryGetValue(soundIndex, out source))
        {
            source.UnPause();
        }
    }
}
