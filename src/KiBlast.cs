/*
 * A straight shot that accelerates along its right axis and raycasts ahead each frame by exactly
 * the distance it is about to move, so a fast shot cannot step past a collider. Any ray hit sets
 * m_IsCollider, which makes OnDespawned spawn the hit effect. Running past lifeTime clears the
 * flag, so an expired shot vanishes without one.
 */
using UnityEngine;
using MovementEffects;

public class KiBlast : BaseSkill {
	[SerializeField]
	private float moveSpeed = 500;

	[SerializeField]
	private float acc = 10;

	[SerializeField]
	private float lifeTime = 5.0f;

	private float runTime;

	private float currentSpd = 500;

	private Transform m_Trans;

	private bool m_IsCollider;

	private HitData m_HitData;

	public override void InitSkill(BaseCharacter owner_, bool isActive_ = true) {
		base.InitSkill(owner_, isActive_);
		m_HitData = m_Owner.GetHitData(HitDataIndexName.NORMAL_MOVE);

		if (m_Trans == null) {
			m_Trans = transform;
		}

		currentSpd = moveSpeed;
		runTime = 0.0f;
		m_IsCollider = false;
	}

	/// <summary>
	/// Despawn callback; the effect is placed and rotated to match the shot.
	/// </summary>
	private void OnDespawned(PathologicalGames.SpawnPool pool)
	{
		if (m_IsCollider) {
			Transform hitFX = m_Owner.effectSpam.SpawnPrefab(m_HitData.hitFx);
			hitFX.position = m_Trans.position;
			hitFX.right = m_Trans.right;
		}
	}

	protected override void _Update () {
		if (endSkill) {
			return;
		}

		// Speed rises linearly: moveSpeed 500, acc 10 gives 510 after one second, moving 10.2
		// units in a 0.02 s frame.
		currentSpd +=  acc * Time.deltaTime;
		Vector3 move = m_Trans.right * currentSpd * Time.deltaTime;

		// Checked before moving, along the same step, so a hit is found before the shot passes it.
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
			// Among ki moves only an enemy ki blast cancels both shots; the return keeps this shot
			// flying past any other ki move.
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

			// Any other collider in targetMask despawns the shot, and only one carrying a
			// HitboxArea takes damage.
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
