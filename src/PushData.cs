/// <summary>
/// A push: its starting speed, how long it lasts and how fast it slows down.
/// </summary>
[System.Serializable]
public class PushData
{
    public PushType pushType;
    public float speed;
    public float pushTime;
    public float friction;
}
