using System.Collections;
using UnityEngine;

/// <summary>
/// The menu sounds and the music; sounds are silent while sound is off, music while music is off.
/// </summary>
public class AudioManager : SingletonMono<AudioManager>
{
    [SerializeField] private AudioSource soundSource;
    [SerializeField] private AudioSource musicSource;
    /// <summary>
    /// Clips by MenuSoundIndex value.
    /// </summary>
    [SerializeField] private AudioClip[] menuSounds;
    /// <summary>
    /// Clips by MusicIndex value.
    /// </summary>
    [SerializeField] private AudioClip[] musics;

    private MusicIndex _currentMusic = MusicIndex.None;

    public void PlaySound(MenuSoundIndex index)
    {
        if (index == MenuSoundIndex.None || !SingletonMono<DataManager>.I.IsSoundOn)
        {
            return;
        }
        soundSource.clip = menuSounds[(int)index];
        soundSource.Play();
    }

    public void PlayMusic(MusicIndex index)
    {
        _currentMusic = index;
        UpdateMusic();
    }

    /// <summary>
    /// Plays the current music while music is on, and stops it while it is off.
    /// </summary>
    public void UpdateMusic()
    {
        StopAllCoroutines();
        if (_currentMusic == MusicIndex.None || !SingletonMono<DataManager>.I.IsMusicOn)
        {
            musicSource.Stop();
            return;
        }
        musicSource.clip = musics[(int)_currentMusic];
        musicSource.loop = true;
        musicSource.volume = 1f;
        musicSource.Play();
    }

    public void StopFadeMusic()
    {
        _currentMusic = MusicIndex.None;
        StopAllCoroutines();
        StartCoroutine(FadeOut());
    }

    private IEnumerator FadeOut()
    {
        while (musicSource.volume > 0)
        {
            musicSource.volume -= Time.deltaTime * 2f;
            yield return null;
        }
        musicSource.Stop();
        musicSource.volume = 1f;
    }
}
