/*
 * Runs a ball projectile that grows from startScale to endScale with a DOTween tween and flies
 * along a direction fixed at InitSkill. It damages the character hitboxes it overlaps. Four spaced
 * normal hits are followed by an explosion: the ball swells, applies the end hit and returns to
 * the owner's effect pool. Touching a beam or ball ends it through the same swell-then-despawn
 * tween after one second. Running past lifeTime ends it too.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class EnergyBall : BaseSkill {

	public float moveSpeed = 1;
	public float lifeTime = 5;
	public float startScale = 0.1f;
	public float endScale = 1;
	public float scaleTime = 1.0f;

	public float explosionScale = 1.5f;
	public float explosionScaleTime = 0.3f;

	private Transform m_Trans;
	private BoxCollider2D boxCollider2D;

	private float runTime;
	private float currentSpeed;
	private HitData hitNormal;
	private HitData hitEnd;
	private float lastHitTime;
	private int hitTime;

	public override void InitSkill (BaseCharacter _owner, bool isActive_ = true){

		base.InitSkill (_owner, isActive_);

		m_Trans = transform;

		hitEnd = m_Owner.GetHitData (HitDataIndexName.SPECIAL_SKILL_END);
		hitNormal = m_Owner.GetHitData (HitDataIndexName.SPECIAL_SKILL_NORMAL);

		if (boxCollider2D == null) {
			boxCollider2D = GetComponent<BoxCollider2D> ();
		}

		m_Trans.localScale = new Vector3 (startScale, startScale, 1.0f);
		m_Trans.DOScale(new Vector3 (endScale, endScale, 1.0f), scaleTime).SetEase (Ease.InOutQuint);

		lastHitTime = 0;
		hitTime = 0;
		currentSpeed = moveSpeed;
		runTime = 0;

		// Aiming happens only here. m_Trans.right is set toward the opponent and Move follows that
		// axis, so the ball does not track later movement.
		Vector3 dirVec = m_Owner.opponent.cacheTrans.position - m_Trans.position;
		m_Trans.right = dirVec.normalized;
	}

	protected override void _Update () {
		if (endSkill) {
			return;
		}
		if (!m_ActiveSkill) {
			return;
		}

		Move();
		CheckHit ();

		runTime += Time.deltaTime;
		// Running out of life despawns at once, without the swell tween that GetDestroy plays.
		if (runTime > lifeTime) {
			endSkill = true;
			m_Owner.effectSpam.DespawnPrefab (transform);
		}

		base._Update ();
	}

	void Move() {
		m_Trans.position += m_Trans.right * currentSpeed * Time.deltaTime;
	}

	void CheckHit() {
		Vector3 boxCastCenter = m_Trans.position;

		Vector2 boxCastSize = boxCollider2D.size;

		// Zero direction and zero distance make this a static box overlap at the ball's position,
		// rotated by its z angle.
		RaycastHit2D[] boxCastHits = Physics2D.BoxCastAll(boxCastCenter, boxCastSize, 
			m_Trans.eulerAngles.z, Vector2.zero, 0, targetMask);

		int hitLen = boxCastHits.Length;
		if (hitLen > 0) {

			for (int i = 0; i < hitLen; i++) {

				if (boxCastHits [i].transform.Equals (m_Trans)) {
					continue;
				}

				if (boxCastHits [i].collider.CompareTag ("KI_MOVE")) {
					BaseSkill kiMove = boxCastHits [i].collider.GetComponent<BaseSkill> ();
					if (kiMove != null) {
						if (kiMove.skillType == KI_MOVE_TYPE.KI_BLAST && kiMove.GetTeam() != m_Owner.team) {
							kiMove.GetDestroy ();
						} else {
							if (kiMove.skillType == KI_MOVE_TYPE.KI_BEAM) {
								endSkill = true;
								kiMove.SpecialHitBeam ();
								HitSkillHandle ();
							}
							else if (kiMove.skillType == KI_MOVE_TYPE.KI_BALL) {
								endSkill = true;
								kiMove.SpecialHitSpecial ();
								HitSkillHandle ();
							}
						}
					}
				} else {
					HitboxArea hitArea = boxCastHits [i].collider.GetComponent<HitboxArea> ();
					if (hitArea != null) {
						// Example: a target kept in contact takes normal hits near 0, 0.15, 0.30
						// and 0.45 s. On the next overlapping frame hitTime is 4, so the explosion
						// starts without waiting. Each normal hit sets speed to 100 and places its
						// effect at the contact point.
						if (hitTime < 4) {
							if (Time.time - lastHitTime > 0.15f) {
								currentSpeed = 100;
								hitTime++;
								lastHitTime = Time.time;

								Vector3 calculateHitDir = hitArea.parent.cacheTrans.position - m_Trans.position;
								hitArea.parent.OnGetHit (hitNormal, boxCastHits [i].point, calculateHitDir.normalized);

								Transform hitFX = m_Owner.effectSpam.SpawnPrefab(hitNormal.hitFx);
								hitFX.position = boxCastHits [i].point;
							}
						}
						else {
							// endSkill is set before the tween so _Update stops moving and
							// checking while the ball swells.
							endSkill = true;
							DoExplosion (hitArea.parent, boxCastHits [i].point);
							break;
						}
					}
				}
			}
		}
	}

	void DoExplosion(BaseCharacter opponent, Vector3 hitPoint) {
		m_Trans.DOScale(new Vector3 (explosionScale, explosionScale, 1.0f), explosionScaleTime).SetEase (Ease.InOutQuart).OnComplete (()=> {
			DoExplosionEnd(opponent, hitPoint);
		});
	}

	/// <summary>
	/// Runs from the scale tween's completion callback, so sound, damage and despawn wait until the
	/// ball reaches explosionScale.
	/// </summary>
	void DoExplosionEnd(BaseCharacter opponent, Vector3 hitPoint) {
		m_Owner.PlaySound (SoundIndex.SPECIAL_SKILL_EXPLOSION);

		Vector3 dirVec = opponent.cacheTrans.position - m_Trans.position;

		opponent.OnGetHit (hitEnd, hitPoint, dirVec);
		m_Owner.effectSpam.DespawnPrefab (m_Trans);
	}

	void HitSkillHandle(){
		StartCoroutine ("DelayDestroy");
	}

	IEnumerator DelayDestroy()
	{
		yield return new WaitForSeconds (1.0f);

		GetDestroy ();
	}

	public override void GetDestroy(){
		m_Trans.DOScale (new Vector3 (explosionScale, explosionScale, 1.0f), explosionScaleTime).SetEase (Ease.InOutQuart).OnComplete (()=> {
			m_Owner.effectSpam.DespawnPrefab(m_Trans);
		});
	}

	/// <summary>
	/// The Animator is looked up on every call, and setting its speed to 0 or 1 freezes or resumes
	/// it.
	/// </summary>
	protected override void OnPauseGame(bool isPause) {

		if (isPause) {
			GetComponent<Animator> ().speed = 0;
		} else {
			GetComponent<Animator> ().speed = 1;
		}
			
		base.OnPauseGame (isPause);
	}



}
