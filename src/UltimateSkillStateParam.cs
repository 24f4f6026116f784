/// <summary>
/// Holds three flags as a StateParam; the constructor copies each argument into the field of
/// matching name.
/// </summary>
public class UltimateSkillStateParam : StateParam
{
    public bool isEndSkill;
    public bool isHitSuperSkill;
    public bool isLosehitFight;

    public UltimateSkillStateParam(bool _isEndSkill, bool _isHitSuperSkill, bool _isLosehitFight)
    {
        isEndSkill = _isEndSkill;
        isHitSuperSkill = _isHitSuperSkill;
        isLosehitFight = _isLosehitFight;
    }
}
