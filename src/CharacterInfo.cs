using UnityEngine;

/// <summary>
/// Everything one form of a warrior fights with: its animator, effects, sounds, hit data and the
/// data of each state. Loaded from Resources/CharacterInfo.
/// </summary>
public class CharacterInfo : ScriptableObject
{
    public string fighterName;
    public int powerLv;
    /// <summary>
    /// Id of the warrior this one transforms into; 0 or less when it has no further form.
    /// </summary>
    public int transformLevel;
    public string animatorController;
    public Color kiColor = Color.white;
    public Color ghostColor = Color.white;
    public Color outlineColor = Color.white;
    public float kiHitRecover;
    public EffectData effectData;
    public SoundData soundData;
    public HitData[] hitDataList;
    public AtkStateData[] atkData;
    public SuperMoveData superMoveData;
    public ChargeEnergyData chargeEnergyData;
    public CounterStateData counterStateData;
    public DashStateData dashStateData;
    public DashAtkStateData dashAtkStateData;
    public NormalMoveData normalMoveData;
    public UltimateMoveData ultimateMoveData;
    public SpecialSkillData specialSkillData;
}
