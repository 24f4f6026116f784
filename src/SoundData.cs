/// <summary>
/// The sounds of one form of a warrior.
/// </summary>
[System.Serializable]
public class SoundData
{
    public SoundItem[] sounds;
}
