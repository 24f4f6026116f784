/*
 * A constant-speed shot that grows from startScale to endScale and aims at the opponent both at
 * init and on activation. It moves only while m_ActiveSkill is set, raycasting ahead by each
 * frame's step before moving. It uses SPECIAL_SKILL_END hit data for both damage and the despawn
 * effect. A lifetime timeout clears m_IsCollider so no effect spawns.
 */
using UnityEngine;
using MovementEffects;
using DG.Tweening;

public class KiBlastSpecial : BaseSkill {
	[SerializeField]
	private float moveSpeed = 500;

	[SerializeField]
	private float lifeTime = 5.0f;

	[SerializeField]
	private float startScale = 0.1f;

	[SerializeField]
	private float endScale = 1.0f;

	[SerializeField]
	private float scaleTime = 1.0f;

	private float runTime;

	private float currentSpd = 500;

	private Transform m_Trans;

	private bool m_IsCollider;

	private HitData m_HitData;

	public override void InitSkill(BaseCharacter owner_, bool isActive_ = true) {
		base.InitSkill(owner_, isActive_);

		m_Trans = transform;

		m_HitData = m_Owner.GetHitData(HitDataIndexName.SPECIAL_SKILL_END);

		m_IsCollider = false;

		m_Trans.localScale = new Vector3(startScale, startScale, 1);
		m_Trans.DOScale(new Vector3(endScale, endScale, 1), scaleTime).SetEase(Ease.InOutQuint);

		currentSpd = moveSpeed;
		runTime = 0.0f;

		Vector3 direction = m_Owner.opponent.cacheTrans.position - m_Trans.position;
		m_Trans.right = direction.normalized;
	}

	/// <summary>
	/// Re-aims at the opponent's current position, since it may have moved since spawn.
	/// </summary>
	public override void OnActiveSkill(bool isActive_) {
		Vector3 direction = m_Owner.opponent.cacheTrans.position - m_Trans.position;
		m_Trans.right = direction.normalized;
		base.OnActiveSkill(isActive_);
	}

	private void OnDespawned(PathologicalGames.SpawnPool pool)
	{
		// Only shots that hit something leave an effect; a timed-out shot clears the flag first.
		if (m_IsCollider) {
			Transform hitFX = m_Owner.effectSpam.SpawnPrefab(m_HitData.hitFx);
			hitFX.position = m_Trans.position;
		}
	}

	protected override void _Update () {
		if (endSkill) {
			return;
		}

		// Inactive shots stay put and runTime does not advance, so lifeTime counts from
		// activation.
		if (!m_ActiveSkill) {
			return;
		}

		// No acceleration here: moveSpeed 500 moves 10 units in a 0.02 s frame.
		Vector3 move = m_Trans.right * currentSpd * Time.deltaTime;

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
		RaycastHit2D hit =  Physics2D.Raycast(m_Trans.position, m_Trans.right, move.magnitude, targetMask);
		if (hit) {
			m_IsCollider = true;
			// Only an enemy ki blast cancels both; other ki moves are ignored and the shot keeps
			// flying.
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

			// Any other collider in targetMask ends the shot, and only one with a HitboxArea takes
			// damage.
			HitboxArea hitArea = hit.collider.GetComponent<HitboxArea>();
			if(hitArea != null) {
				hitArea.parent.OnGetHit(m_HitData, m_Trans.position, m_Trans.right);
			}
			m_Owner.effectSpam.DespawnPrefab(m_Trans);
		}
	}

	public override void GetDestroy ()
	{
		endSkill = true;
		m_Owner.effectSpam.DespawnPrefab(m_Trans);
	}
}
