/*
 * A ghost projectile that plays its active animation, waits 0.2 s, re-aims, then accelerates
 * toward the opponent. The sprite is mirrored through localScale.x to match the owner's facing.
 * moveDirection is stored apart from transform.right because the two point opposite ways when
 * mirrored. The raycast, movement and hit direction all use moveDirection.
 */
using UnityEngine;
using MovementEffects;
using System.Collections;

public class KiGhostSpecial : BaseSkill {
	Animator anim;

	[SerializeField]
	private float moveSpeed = 500;

	[SerializeField]
	private float acc = 10;

	[SerializeField]
	private float lifeTime = 5.0f;

	private float runTime;

	private float currentSpd = 500;

	private Transform m_Trans;

	/// <summary>
	/// Always points toward the opponent as measured when it was last aimed.
	/// </summary>
	private Vector3 moveDirection;

	private bool m_IsCollider;

	private HitData m_HitData;

	private int ACTIVE_ANIM = Animator.StringToHash("active");

	public override void InitSkill(BaseCharacter owner_, bool isActive_ = true) {
		// Cached once; InitSkill may run again on the same object.
		if (anim == null){
			anim = GetComponent<Animator>();
		}

		base.InitSkill(owner_, isActive_);
		m_Trans = transform;

		m_HitData = m_Owner.GetHitData(HitDataIndexName.SPECIAL_SKILL_END);

		m_IsCollider = false;

		currentSpd = moveSpeed;
		runTime = 0.0f;

		UpdateAtkDirection();
	}

	private void UpdateAtkDirection() {
		// Facing right: normal scale, right points at the opponent, and movement follows it.
		if (m_Owner.isFacingRight) {
			m_Trans.localScale = new Vector3(1, 1, 1);
			Vector3 direction = m_Owner.opponent.cacheTrans.position - m_Trans.position;
			m_Trans.right = direction.normalized;
			moveDirection = m_Trans.right;
		} else {
			m_Trans.localScale = new Vector3(-1, 1, 1);
			// Facing left, right points from the opponent back to this object, so negating it
			// again aims at the opponent. With the opponent at (-100, 0) from here, right is (1,
			// 0) and moveDirection is (-1, 0).
			Vector3 direction = m_Trans.position - m_Owner.opponent.cacheTrans.position;
			m_Trans.right = direction.normalized;
			moveDirection = -m_Trans.right;
		}
	}

	/// <summary>
	/// The isActive_ argument is ignored; activation always follows after the animation delay.
	/// </summary>
	public override void OnActiveSkill(bool isActive_) {
		anim.Play(ACTIVE_ANIM);
		StartCoroutine(WaitForActive());
	}

	private IEnumerator WaitForActive() {
		yield return new WaitForSeconds(0.2f);
		UpdateAtkDirection();
		base.OnActiveSkill(true);
	}

	private void OnDespawned(PathologicalGames.SpawnPool pool)
	{
		if (m_IsCollider) {
			Transform hitFX = m_Owner.effectSpam.SpawnPrefab(m_HitData.hitFx);
			hitFX.position = m_Trans.position;
		}
	}

	protected override void _Update () {
		if (endSkill) {
			return;
		}

		// Until WaitForActive finishes, it neither moves nor ages.
		if (!m_ActiveSkill) {
			return;
		}

		// Speed grows by acc per second: 500 with acc 10 reaches 520 after two seconds.
		currentSpd +=  acc * Time.deltaTime;
		Vector3 move = moveDirection * currentSpd * Time.deltaTime;

		CheckHit(move);

		m_Trans.position += move;
		runTime += Time.deltaTime;
		if (runTime > lifeTime) {
			endSkill = true;
			m_IsCollider = false;
			GetDestroy();
		}

		base._Update();
	}

	private void CheckHit(Vector2 move) {
		// Cast along moveDirection, not right, since right is reversed when the sprite is
		// mirrored.
		RaycastHit2D hit =  Physics2D.Raycast(m_Trans.position, moveDirection, move.magnitude, targetMask);
		if (hit) {
			m_IsCollider = true;
			if (hit.collider.CompareTag("KI_MOVE")) {
				BaseSkill skill = hit.collider.GetComponent<BaseSkill>();
				if(skill != null) {
					if (skill.skillType == KI_MOVE_TYPE.KI_BLAST && skill.GetTeam() != m_Owner.team) {
						skill.GetDestroy ();
	                    GetDestroy();
					}
				}
				return;
			}

			HitboxArea hitArea = hit.collider.GetComponent<HitboxArea>();
			if(hitArea != null) {
				hitArea.parent.OnGetHit(m_HitData, m_Trans.position, moveDirection);
			}
			// Any other collider in targetMask ends the shot, and only a HitboxArea's parent takes
			// damage.
			m_Owner.effectSpam.DespawnPrefab(m_Trans);
		}
	}

	public override void GetDestroy ()
	{
		endSkill = true;
		m_Owner.effectSpam.DespawnPrefab(m_Trans);
	}
}
