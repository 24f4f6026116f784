/// <summary>
/// Charging KI, and the KI and times of powering up and transforming.
/// </summary>
[System.Serializable]
public class ChargeEnergyData
{
    public float waitTime;
    public float recoverySpd;
    public float tranformNeedKi;
    public float tranformWaitTime;
    public float tranformEndTime;
}
