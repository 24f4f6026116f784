/// <summary>
/// The strong attack.
/// </summary>
[System.Serializable]
public class SuperMoveData
{
    public SoundIndex atkSound;
    public float endAtkTime;
}
