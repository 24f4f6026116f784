/*
 * Fires an energy blast along its own right axis. Each frame it scans its box at the current
 * position, then steps forward. Hitbox contacts deal up to four throttled normal hits that slow it
 * down and show COLLISION_OBJ. The next contact at least 0.1 s later deals the end hit and
 * despawns it. It also ends when its lifetime passes or after some clashes with other skills.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class BigKiblast : BaseSkill
{
    [SerializeField]
    private float moveSpeed = 500;
    [SerializeField]
    private float lifeTime = 5;
    [SerializeField]
    private GameObject COLLISION_OBJ;

    float currentSpd = 500;
    Transform m_Trans;
    BoxCollider2D boxCollider2D;
    float runTime;

    float lastHitTime;
    int hitTime;
    HitData hitNormal;
    HitData hitEnd;

    /// <summary>
    /// Hides COLLISION_OBJ and resets counters so each spawn starts fresh. _Update does not check
    /// m_ActiveSkill, so the blast moves as soon as it is spawned.
    /// </summary>
    public override void InitSkill(BaseCharacter owner_, bool isActive_ = true)
    {
        base.InitSkill(owner_, isActive_);
        hitEnd = m_Owner.GetHitData(HitDataIndexName.SPECIAL_SKILL_END);
        hitNormal = m_Owner.GetHitData(HitDataIndexName.SPECIAL_SKILL_NORMAL);
        
        if (m_Trans == null)
        {
            m_Trans = transform;
        }
        if (boxCollider2D == null)
        {
            boxCollider2D = GetComponent<BoxCollider2D>();
        }
        this.COLLISION_OBJ.SetActive(false);

        currentSpd = this.moveSpeed;
        lastHitTime = 0;
        hitTime = 0;
        runTime = 0;
    }

    protected override void _Update()
    {
        if (endSkill == true)
        {
            return;
        }
        // The scan runs at the position from before this frame's step, and the step is applied
        // afterwards.
        Vector3 move = m_Trans.right * currentSpd * Time.deltaTime;
        CheckHit(move);

        m_Trans.position += move;
        runTime += Time.deltaTime;
        // Lifetime is measured from InitSkill. The flag is set before GetDestroy, which also sets
        // it.
        if (runTime > this.lifeTime)
        {
            endSkill = true;
            GetDestroy();
        }
        
        base._Update();
    }

    private void CheckHit(Vector2 move)
    {
        Vector2 point = m_Trans.position;
        Vector2 size = boxCollider2D.size;
        RaycastHit2D[] hit = Physics2D.BoxCastAll(point, size, m_Trans.eulerAngles.z, Vector2.zero, 0, targetMask);
        int length = hit.Length;
        if (length > 0)
        {
            for (int i = 0; i < length; ++i)
            {
                if (hit[i].transform.Equals(m_Trans))
                {
                    continue;
                }
                
                if (hit[i].collider.CompareTag("KI_MOVE"))
                {
                    BaseSkill skill = hit[i].collider.GetComponent<BaseSkill>();
                    if (skill != null)
                    {
                        // Ki balls from the other team are destroyed while the blast continues.
                        // Any beam, or a same-team ki ball, ends the blast after a delay.
                        if (skill.skillType == KI_MOVE_TYPE.KI_BALL && skill.GetTeam() != m_Owner.team)
                        {
                            skill.GetDestroy();
                        }
                        else if (skill.skillType == KI_MOVE_TYPE.KI_BEAM)
                        {
                            endSkill = true;
                            skill.SpecialHitBeam();
                            HitSkillHandle();
                        }
                        else if (skill.skillType == KI_MOVE_TYPE.KI_BALL)
                        {
                            endSkill = true;
                            skill.SpecialHitSpecial();
                            HitSkillHandle();
                        }
                    }
                }
                else {
                    HitboxArea area = hit[i].collider.GetComponent<HitboxArea>();
                    if (area != null)
                    {
                        // Four normal hits at least 0.15 s apart. For example, after the fourth
                        // hit at t = 2.00, the end hit can land only once t is past 2.10.
                        if (hitTime < 4) {
                            if (Time.time - lastHitTime > 0.15f)
                            {
                                // The blast slows to 30 on contact, so it stays over the target
                                // for the hits that follow.
                                currentSpd = 30f;
                                hitTime++;
                                lastHitTime = Time.time;
                                Transform hitFX = m_Owner.effectSpam.SpawnPrefab(hitNormal.hitFx);
                                hitFX.position = hit[i].point;
                                // Knockback uses the blast's travel direction rather than the line
                                // to the target.
                                area.parent.OnGetHit(hitNormal, m_Trans.position, m_Trans.right);
                                COLLISION_OBJ.SetActive(true);
                            }
                        } 
                        else if (Time.time - lastHitTime > 0.1f)
                        {                            
                            area.parent.OnGetHit(hitEnd, m_Trans.position, m_Trans.right);
                            Transform hitFX = m_Owner.effectSpam.SpawnPrefab(hitEnd.hitFx);
                            hitFX.position = m_Trans.position;
                            GetDestroy();
                            // The blast is already despawned, so the remaining results of this
                            // frame are skipped.
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the collision visual and ends the blast one second later.
    /// </summary>
    private void HitSkillHandle()
    {
        COLLISION_OBJ.SetActive(true);
        StartCoroutine("DelayDestroy");
    }

    IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(1f);
        GetDestroy();
    }

    /// <summary>
    /// Despawns at once, with none of BigBang's growth tween. Other skills may call this when they
    /// clash with the blast.
    /// </summary>
    public override void GetDestroy()
    {
        endSkill = true;
        this.m_Owner.effectSpam.DespawnPrefab(m_Trans);
    }
}
