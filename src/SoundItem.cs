/*
 * Pairs a sound index with its clip and a loop flag.
 */
using UnityEngine;

[System.Serializable]
public class SoundItem
{
    public SoundIndex index;
    public AudioClip clip;
    public bool loop;
}
