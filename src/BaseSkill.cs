/*
 * Base for projectile skills: it binds a skill to its owning character, builds the layer mask the
 * skill scans, and tracks active and ended flags. It also supplies do-nothing defaults that
 * subclasses override to react to clashes with other skills.
 */
using UnityEngine;

public class BaseSkill : BaseObject
{
    public KI_MOVE_TYPE skillType;
    protected bool endSkill;
    protected LayerMask targetMask;

    protected BaseCharacter m_Owner;
    protected bool m_ActiveSkill = false;
    public bool IsActivedSkill {
        get {
            return m_ActiveSkill;
        }
    }

    public virtual void InitSkill(BaseCharacter owner_, bool isActive_ = true) 
    {
        m_Owner = owner_;
        // The mask covers the skill's own layer plus the layers in the owner's opMask, so scans
        // find both same-layer skills and whatever opMask selects.
        targetMask = 1 << gameObject.layer;
        targetMask |= m_Owner.opMask;
        this.canBePause = true;
        this._isPause = false;
        this.endSkill = false;
        m_ActiveSkill = isActive_;
    }

    public virtual void OnActiveSkill(bool isActive_) {
        m_ActiveSkill = isActive_;
    }

    public virtual bool CanHitOppenent()
    {
        return false;
    }

    public virtual void GetDestroy()
    {

    }

    public virtual void StartBeamFight(BaseSkill opUltimateSkill, Vector3 fightPoint)
    {

    }

    public virtual int GetSkillPower() {
        return 0;
    }

	public virtual void SetPowerFightResult(bool isWin)
	{
	}

    public virtual Vector3 GetBeamEndPoint()
    {
        return Vector3.zero;
    }

    public virtual void SpecialHitBeam()
    {

    }

    public virtual void SpecialHitSpecial()
    {

    }

    public TEAM GetTeam()
    {
        return m_Owner.team;
    }
}
