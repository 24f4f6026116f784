/*
 * Drives a growing energy ball that is aimed at the owner's opponent once, when it is spawned,
 * then travels straight and scans its box each frame while active. Hitbox contacts deal up to four
 * normal hits, at least 0.15 s apart. The next contact after those four grows the ball and deals
 * the end hit once the tween completes. It also ends when its active lifetime runs out or after
 * some clashes with other skills, and each end path returns it to the owner's effect spawner.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BigBang : BaseSkill
{
    public float moveSpeed = 1f;
    public float lifeTime = 5f;
    public float startScale = 0.1f;
    public float startScaleTime = 1f;
    public float moveScale = 1f;
    public float explosionScale = 1.5f;
    public float explosionScaleTime = 0.3f;

    Transform m_Trans;
    BoxCollider2D boxCollider2D;
    float runTime;
    float currentSpeed;
    HitData hitNormal;
    HitData hitEnd;

    float lastHitTime;
    int hitTime;

    /// <summary>
    /// Starts from zero scale and tweens up to startScale. It resets speed, hit counters and the
    /// timer so every spawn starts fresh, then points its right axis at the opponent.
    /// </summary>
    public override void InitSkill(BaseCharacter _owner, bool isActive_ = true)
    {
        base.InitSkill(_owner, isActive_);
        m_Trans = transform;
        hitEnd = m_Owner.GetHitData(HitDataIndexName.SPECIAL_SKILL_END);
        hitNormal = m_Owner.GetHitData(HitDataIndexName.SPECIAL_SKILL_NORMAL);

        if (boxCollider2D == null)
        {
            boxCollider2D = GetComponent<BoxCollider2D>();
        }
        // Z scale stays 1, so only the 2D size animates.
        m_Trans.localScale = new Vector3(0, 0, 1);
        m_Trans.DOScale(new Vector3(startScale, startScale, 1), startScaleTime).SetEase(Ease.InOutQuint);

        currentSpeed = this.moveSpeed;
        lastHitTime = 0;
        hitTime = 0;
        runTime = 0;

        // The aim is set once here, and Move follows m_Trans.right, so the ball does not home in
        // afterwards.
        Vector3 tmpDirection = m_Owner.opponent.cacheTrans.position - m_Trans.position;
        m_Trans.right = tmpDirection.normalized;
    }

    /// <summary>
    /// Activation enlarges the ball to moveScale over 0.5 s, and the base flag then lets _Update
    /// start moving and scanning.
    /// </summary>
    public override void OnActiveSkill(bool isActive_) {
        m_Trans.DOScale(new Vector3(moveScale, moveScale, 1), 0.5f).SetEase(Ease.InOutQuint);
        base.OnActiveSkill(isActive_);
    }

    /// <summary>
    /// After endSkill is set nothing here runs again, so each end path only needs to set the flag
    /// once.
    /// </summary>
    protected override void _Update()
    {
        if (endSkill == true)
        {
            return;
        }

        if (!m_ActiveSkill) {
            return;
        }

        Move();
        CheckHit();

        // lifeTime counts only active time, because the inactive return comes first.
        runTime += Time.deltaTime;
        if (runTime > this.lifeTime)
        {
            endSkill = true;
            this.m_Owner.effectSpam.DespawnPrefab(transform);
        }

        base._Update();
    }

    private void Move()
    {
        m_Trans.position = m_Trans.position + m_Trans.right * currentSpeed * Time.deltaTime;
    }

    private void CheckHit()
    {
        Vector2 point = m_Trans.position;
        Vector2 size = boxCollider2D.size;
        // A cast with zero distance acts as an overlap test of the box, rotated by the transform's
        // z angle. The results include the ball's own collider, which is skipped below.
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
                        // The order of the tests matters. The first takes ki balls from the other
                        // team and destroys them while this skill keeps going. Any beam, or a
                        // same-team ki ball left for the third test, ends this skill.
                        if (skill.skillType == KI_MOVE_TYPE.KI_BALL && skill.GetTeam() != m_Owner.team)
                        {
                            skill.GetDestroy();
                        } else
                        if (skill.skillType == KI_MOVE_TYPE.KI_BEAM)
                        {
                            endSkill = true;
                            skill.SpecialHitBeam();
                            HitSkillHandle();
                        } else
                        if (skill.skillType == KI_MOVE_TYPE.KI_BALL)
                        {
                            endSkill = true;
                            skill.SpecialHitSpecial();
                            HitSkillHandle();
                        }
                    }
                }
                else
                {
                    HitboxArea area = hit[i].collider.GetComponent<HitboxArea>();
                    if (area != null)
                        {
                        // Counted hits are throttled to one per 0.15 s. For example, contacts at
                        // 0.00, 0.10 and 0.20 s count only the first and the third. Once four hits
                        // are counted, the next contact explodes with no throttle.
                        if (hitTime < 4) {
                            if (Time.time - lastHitTime > 0.15f)
                            {
                                // After the first counted hit the ball moves at 100, whatever
                                // moveSpeed was.
                                currentSpeed = 100f;
                                hitTime++;
                                lastHitTime = Time.time;
                                Vector3 tmpDirection = area.parent.cacheTrans.position - m_Trans.position;
                                area.parent.OnGetHit(hitNormal, hit[i].point, tmpDirection.normalized);
                                Transform hitFX = m_Owner.effectSpam.SpawnPrefab(hitNormal.hitFx);
                                hitFX.position = hit[i].point;
                            }
                        } else
                        {
                            endSkill = true;
                            DoExplosion(area.parent, hit[i].point);
                            // Stops scanning the remaining hits of this frame once the explosion
                            // starts.
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The end hit lands only after the growth tween finishes. endSkill is already set, so _Update
    /// stays idle meanwhile.
    /// </summary>
    private void DoExplosion(BaseCharacter opponent, Vector3 hitPoint)
    {
        m_Trans.DOScale(new Vector3(explosionScale, explosionScale, 1), explosionScaleTime).SetEase(Ease.InOutQuart).OnComplete(() => {
            DoExplosionEnd(opponent, hitPoint);
        });
    }

    private void DoExplosionEnd(BaseCharacter opponent, Vector3 hitPoint)
    {
        this.m_Owner.PlaySound(SoundIndex.SPECIAL_SKILL_EXPLOSION);

        Vector3 tmpDirection = opponent.cacheTrans.position - m_Trans.position;
        opponent.OnGetHit(hitEnd, hitPoint, tmpDirection.normalized);
        m_Owner.effectSpam.DespawnPrefab(m_Trans);
    }

    private void HitSkillHandle()
    {
        // The coroutine is started by name. The skill stays ended but visible for one second
        // before GetDestroy runs.
        StartCoroutine("DelayDestroy");
    }

    IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(1f);
        GetDestroy();
    }

    /// <summary>
    /// Other skills' CheckHit calls this too. It stops the ball, plays the same growth as the
    /// explosion, then despawns.
    /// </summary>
    public override void GetDestroy()
    {
        endSkill = true;
        m_Trans.DOScale(new Vector3(explosionScale, explosionScale, 1), explosionScaleTime).SetEase(Ease.InOutQuart).OnComplete(() => {
            m_Owner.effectSpam.DespawnPrefab(m_Trans);
        });
    }

    /// <summary>
    /// Animator speed 0 freezes the animation while paused, and 1 restores it.
    /// </summary>
    protected override void OnPauseGame(bool isPause)
    {
        if (isPause == true)
        {
            GetComponent<Animator>().speed = 0;
        }
        else
        {
            GetComponent<Animator>().speed = 1;
        }

        base.OnPauseGame(isPause);
    }
}
