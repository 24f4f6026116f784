/*
 * A slow projectile that grows from startScale to endScale, aims at the opponent, and waits
 * activeTime seconds before moving. Once active it moves along its right axis, box-casts while
 * checkHitFlag holds, and despawns after lifeTime more seconds. It destroys enemy ki blasts; on
 * meeting a ki beam or an enemy ki ball it stops, calls that skill's special hit method, and
 * despawns one second later. On a hitbox it lands one normal hit that slows it to 40, then a final
 * hit that restores speed and turns hit checks off.
 */
using UnityEngine;
using System.Collections;
using MovementEffects;
using DG.Tweening;

public class KengZang : BaseSkill {
	private Transform m_Trans;
	private BoxCollider2D boxCollider2D;

	[SerializeField]
	private float moveSpeed = 1;

	[SerializeField]
	private float lifeTime = 5.0f;

	[SerializeField]
	private float activeTime = 5.0f;

	public float startScale = 0.1f;
	public float endScale = 1.0f;
	public float scaleTime = 1.0f;

	/// <summary>
	/// Shared by both phases: it counts to activeTime, resets, then counts to lifeTime; with 5 and
	/// 5 the projectile despawns about 10 s after InitSkill.
	/// </summary>
	private float runTime;

	private float currentSpeed;

	private float lastHitTime;
	private int hitTime;
	private HitData hitNormal;
	private HitData hitEnd;
	/// <summary>
	/// Cleared after the final hit, so the projectile flies on without hitting anything.
	/// </summary>
	private bool checkHitFlag;


	public override void InitSkill(BaseCharacter _owner, bool isActive_ = true) {
		base.InitSkill(_owner, isActive_);

		m_Trans = transform;

		hitNormal = m_Owner.GetHitData(HitDataIndexName.SPECIAL_SKILL_NORMAL);
		hitEnd = m_Owner.GetHitData(HitDataIndexName.SPECIAL_SKILL_END);

		if (boxCollider2D == null) {
			boxCollider2D = GetComponent<BoxCollider2D>();
		}

		m_Trans.localScale = new Vector3(startScale, startScale, 1);
		m_Trans.DOScale(new Vector3(endScale, endScale, 1), scaleTime).SetEase(Ease.InOutQuint);

		checkHitFlag = true;

		currentSpeed = moveSpeed;
		runTime = 0;
		hitTime = 0;

		// Aimed once at the opponent's position at init; m_ActiveSkill is forced false, so the
		// waiting phase in _Update always comes first.
		Vector3 direction = m_Owner.opponent.cacheTrans.position - m_Trans.position;
		m_Trans.right = direction.normalized;
		m_ActiveSkill = false;
	}

	protected override void _Update () {
		if (endSkill) {
			return;
		}
			
		// While waiting it neither moves nor checks hits.
		if (!m_ActiveSkill) {
			runTime += Time.deltaTime;
			if (runTime > activeTime) {
				m_ActiveSkill = true;
				runTime = 0;
			}
			return;
		}

		Move ();

		if (checkHitFlag) {
			CheckHit();
		}

		runTime += Time.deltaTime;

		// GetDestroy also sets endSkill, so this is the last updated frame.
		if (runTime > lifeTime) {
			endSkill = true;
			GetDestroy();
		}

		base._Update();
	}

	private void Move() {
		m_Trans.position = m_Trans.position + m_Trans.right*currentSpeed*Time.deltaTime;
	}

	private void CheckHit() {
		Vector3 center = m_Trans.position;

		Vector2 size = boxCollider2D.size;

		// Cast box uses the collider's size and the current rotation, centred on the projectile;
		// zero distance makes it an overlap test.
		RaycastHit2D[] hits =  Physics2D.BoxCastAll(center, size, m_Trans.eulerAngles.z, Vector2.zero, 0, targetMask);
		int count = hits.Length;
		if(count > 0) {
			for (int i = 0; i < count; i++) {
				if (hits[i].transform.Equals (m_Trans)) {
					continue;
				}

				if (hits[i].collider.CompareTag("KI_MOVE")) {
					BaseSkill skill = hits[i].collider.GetComponent<BaseSkill>();
					if (skill != null) {
						// Only enemy ki blasts are destroyed; same-team blasts pass through.
						if (skill.skillType == KI_MOVE_TYPE.KI_BLAST && skill.GetTeam() != m_Owner.team) {
							skill.GetDestroy();
						} else if (skill.skillType == KI_MOVE_TYPE.KI_BEAM) {
							endSkill = true;
							skill.SpecialHitBeam();
							HitSkillHandle();
						} else if (skill.skillType == KI_MOVE_TYPE.KI_BALL) {
							if (skill.GetTeam() != m_Owner.team) {
								endSkill = true;
								skill.SpecialHitSpecial();
								HitSkillHandle();
							}
						}
					}
				} else {
					HitboxArea hitArea = hits[i].collider.GetComponent<HitboxArea>();
					if(hitArea != null) {
						// First contact, with more than 0.1 s since lastHitTime: one normal hit,
						// speed drops to 40 so the projectile lingers on the target, knocked back
						// along the line from projectile to target.
						if (hitTime < 1) {
							if ((Time.time - lastHitTime) > 0.1f) {
								currentSpeed = 40;
								hitTime += 1;
								lastHitTime = Time.time;
								Transform hitFX = m_Owner.effectSpam.SpawnPrefab(hitNormal.hitFx);
								hitFX.position = hitArea.parent.cacheTrans.position;

								Vector3 direction = hitArea.parent.cacheTrans.position - m_Trans.position;
								hitArea.parent.OnGetHit(hitNormal, hits[i].point, direction.normalized);
							}
						} else {
							// Next contact, more than 0.07 s later: the end hit, speed back to
							// moveSpeed and hit checks off for the rest of its life.
							if ((Time.time - lastHitTime) > 0.07f) {
								currentSpeed = moveSpeed;
								checkHitFlag = false;
								Transform hitFX = m_Owner.effectSpam.SpawnPrefab(hitEnd.hitFx);
								hitFX.position = hitArea.parent.cacheTrans.position;

								Vector3 direction = hitArea.parent.cacheTrans.position - m_Trans.position;
								hitArea.parent.OnGetHit(hitEnd, hits[i].point, direction.normalized);
								break;
							}
						}
					}
				}
			}
		}
	}

	private void HitSkillHandle(){
		StartCoroutine("DelayDestroy");
	}

	/// <summary>
	/// Started by name from HitSkillHandle; the one-second wait leaves the frozen projectile
	/// visible before despawning.
	/// </summary>
	IEnumerator DelayDestroy(){
		yield return new WaitForSeconds (1.0f);
		m_Owner.effectSpam.DespawnPrefab(m_Trans);
	}

	public override void GetDestroy()
	{
		endSkill = true;
		m_Owner.effectSpam.DespawnPrefab(m_Trans);
	}

	protected override void OnPauseGame(bool isPause) {
		// Animator speed 0 while paused, 1 on resume; base handles the rest.
		if (isPause) {
			GetComponent<Animator>().speed = 0;
		} else {
			GetComponent<Animator>().speed = 1;
		}
		base.OnPauseGame(isPause);
	}
}
