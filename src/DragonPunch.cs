/*
 * Moves a punch projectile in a straight line toward the owner's opponent, damaging character
 * hitboxes it overlaps and reacting to other ki moves. InitSkill loads hit data, resets counters
 * and aims the object. Each _Update then moves it, checks overlaps while checkHitFlag is set, and
 * despawns it once runTime passes lifeTime. Setting endSkill freezes _Update; after touching a
 * beam or ball, a coroutine despawns the object one second later.
 */
using UnityEngine;
using System.Collections;

public class DragonPunch : BaseSkill {

	public float moveSpeed = 1;
	public float lifeTime = 5;

	private Transform m_Trans;
	private BoxCollider2D boxCollider2D;

	private float runTime;
	private float currentSpeed;

	private Vector3 moveDirection;

	private HitData hitNormal;
	private HitData hitEnd;
	private float lastHitTime;
	private int hitTime;

	private bool checkHitFlag;

	/// <summary>
	/// Runs each time the object is taken into use, so speed and counters restart and the direction
	/// is aimed at the opponent's current position. The collider lookup happens only once per
	/// instance.
	/// </summary>
	public override void InitSkill (BaseCharacter _owner, bool isActive_ = true){

		base.InitSkill (_owner, isActive_);

		m_Trans = transform;

		hitNormal = m_Owner.GetHitData (HitDataIndexName.SPECIAL_SKILL_NORMAL);
		hitEnd = m_Owner.GetHitData (HitDataIndexName.SPECIAL_SKILL_END);

		if (boxCollider2D == null) {
			boxCollider2D = GetComponent<BoxCollider2D> ();
		}

		currentSpeed = moveSpeed;
		runTime = 0;
		hitTime = 0;

		checkHitFlag = true;

		UpdateAtkDirection ();
	}

	/// <summary>
	/// Both branches leave moveDirection pointing toward the opponent. Facing left, the x scale is
	/// flipped to mirror the sprite and the right axis points away from the opponent, so
	/// moveDirection is its negation.
	/// </summary>
	void UpdateAtkDirection () 
	{
		if (m_Owner.isFacingRight) {
			m_Trans.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

			Vector3 dirVec = m_Owner.opponent.cacheTrans.position - m_Trans.position;
			m_Trans.right = dirVec.normalized;
			moveDirection = m_Trans.right;

		} else {
			m_Trans.localScale = new Vector3 (-1.0f, 1.0f, 1.0f);

			Vector3 dirVec = m_Trans.position - m_Owner.opponent.cacheTrans.position;
			m_Trans.right = dirVec.normalized;
			moveDirection = -m_Trans.right;
		}
	}

	protected override void _Update () {
		if (endSkill) {
			return;
		}
		if (!m_ActiveSkill) {
			return;
		}
			
		Move();

		if (checkHitFlag) {
			CheckHit ();
		}

		runTime += Time.deltaTime;
		if (runTime > lifeTime) {
			endSkill = true;
			GetDestroy ();
		}

		base._Update ();
	}

	void Move() {
		m_Trans.position += moveDirection * currentSpeed * Time.deltaTime;
	}

	/// <summary>
	/// A BoxCastAll with zero direction and zero distance works as an overlap test. The box has the
	/// collider's size, is rotated by the object's z angle and is centered on the transform
	/// position.
	/// </summary>
	void CheckHit() {
		Vector3 boxCastCenter = m_Trans.position;

		Vector2 boxCastSize = boxCollider2D.size;

		RaycastHit2D[] boxCastHits = Physics2D.BoxCastAll(boxCastCenter, boxCastSize, 
			m_Trans.eulerAngles.z, Vector2.zero, 0, targetMask);

		int hitLen = boxCastHits.Length;
		if (hitLen > 0) {

			for (int i = 0; i < hitLen; i++) {

				if (boxCastHits [i].transform.Equals (m_Trans)) {
					continue;
				}

				// An enemy KI_BLAST shot is destroyed and the punch continues; touching a beam or
				// ball ends the punch and removes it one second later.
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
						// Normal hits need more than 0.15 s between them and set speed to 100.
						// Example: a target kept in contact is hit near 0, 0.15, 0.30 and 0.45 s.
						// On the next overlapping frame hitTime is 4, so the end hit lands with no
						// spacing check, checking stops and speed returns to moveSpeed.
						if (hitTime < 4) {
							if (Time.time - lastHitTime > 0.15f) {
								currentSpeed = 100;
								hitTime++;
								lastHitTime = Time.time;

								Transform hitFX = m_Owner.effectSpam.SpawnPrefab(hitNormal.hitFx);
								hitFX.position = hitArea.parent.cacheTrans.position;

								Vector3 calculateHitDir = hitArea.parent.cacheTrans.position - m_Trans.position;
								hitArea.parent.OnGetHit (hitNormal, boxCastHits [i].point, calculateHitDir.normalized);
							}
						}
						else {
							Transform hitFX = m_Owner.effectSpam.SpawnPrefab(hitEnd.hitFx);
							hitFX.position = m_Trans.position;

							Vector3 calculateHitDir = hitArea.parent.cacheTrans.position - m_Trans.position;
							hitArea.parent.OnGetHit (hitEnd, boxCastHits [i].point, calculateHitDir.normalized);
							checkHitFlag = false;
							currentSpeed = moveSpeed;
							break;
						}
					}
				}
			}
		}
	}
		
	/// <summary>
	/// The object stays in place until DelayDestroy despawns it, since endSkill already stops
	/// _Update from moving or checking.
	/// </summary>
	void HitSkillHandle(){
		StartCoroutine ("DelayDestroy");
	}

	IEnumerator DelayDestroy()
	{
		yield return new WaitForSeconds (1.0f);

		m_Owner.effectSpam.DespawnPrefab(m_Trans);
	}

	public override void GetDestroy(){
		m_Owner.effectSpam.DespawnPrefab(m_Trans);
	}

	/// <summary>
	/// The Animator is frozen or resumed only when one is attached.
	/// </summary>
	protected override void OnPauseGame(bool isPause) {
		
		Animator animator = GetComponent<Animator> ();

		if (animator != null) {
			if (isPause) {
				animator.speed = 0;
			} else {
				animator.speed = 1;
			}
		}

		base.OnPauseGame (isPause);
	}


}
