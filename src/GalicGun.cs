/*
 * A beam attack that lengthens from startPoint toward endPoint each frame, resizing its
 * BoxCollider2D and stretching the midPoint sprite to the current length. InitSkill resets all
 * state and lays the beam out at startDistance; _Update then runs Move before CheckHit each frame
 * until endSkill is set, and skips both while a power coroutine holds isWaitingForPower. CheckHit
 * box-casts along the beam: it destroys ki blasts, starts a power fight against a ki beam when
 * both beams have an opponent hitbox in line, and lands five spaced light hits on a hitbox before
 * a final hit ends the beam. SetPowerFightResult then drives Move's speed forward or backward.
 */
using UnityEngine;
using System.Collections;
using MovementEffects;
using DG.Tweening;

public class GalicGun : BaseSkill {
	private Transform _mTrans;

	[SerializeField]
	private float height;

	[SerializeField]
	private float moveSpeed = 1;
	/// <summary>
	/// Either +1 or -1, taken from the sign of localScale.x in InitSkill; it flips startPoint.right
	/// so a mirrored beam grows the other way.
	/// </summary>
	private float moveDirection = 1;
	[SerializeField]
	private Transform startPoint;

	[SerializeField]
	private Transform midPoint;

	[SerializeField]
	private Transform endPoint;

	private float currentSpeed;

	[SerializeField]
	private float startDistance;
	private float currentDistance;

	[SerializeField]
	private float midPadding;
	/// <summary>
	/// Sprite rect width of the middle piece, read once; dividing the wanted middle length by it
	/// gives the x scale.
	/// </summary>
	private float midSprWidth;

	private BoxCollider2D boxCollider2D;

	private HitData hitNormal;
	private HitData hitData;
	/// <summary>
	/// Cooldown stamp and count of light hits; once hitTime reaches 5, the next hitbox contact
	/// deals the final hit.
	/// </summary>
	private float lastHitTime;
	private int hitTime;

	/// <summary>
	/// Power fight flags: started is set once per beam, waiting freezes _Update, and win/end come
	/// only from SetPowerFightResult.
	/// </summary>
	private bool isStartedPowerFight;
	private bool isWaitingForPower;
	private bool isWinPowerFight;
	private bool isEndPowerFight;

	/// <summary>
	/// Recomputed on every CheckHit; Move reads the value left by the previous frame because it
	/// runs first.
	/// </summary>
	private bool isHittingKiBeam;

	/// <summary>
	/// The clashing beam; the player coroutine reads its power and hands it the opposite result.
	/// </summary>
	private BaseSkill opUltimateSkill;
	private int skillPower;

	public override void InitSkill(BaseCharacter _owner, bool isActive_ = true) {
		base.InitSkill(_owner, isActive_);
		_mTrans = transform;
		hitData = m_Owner.GetHitData(HitDataIndexName.ULTIMATE_MOVE_0);
		hitNormal = m_Owner.GetHitData(HitDataIndexName.ULTIMATE_MOVE_1);

		// Runs only on the first InitSkill; later calls reuse the cached collider and sprite
		// width.
		if (boxCollider2D == null) {
			midSprWidth = midPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
			boxCollider2D = GetComponent<BoxCollider2D>();
		}
		currentSpeed = moveSpeed;

		lastHitTime = 0;
		hitTime = 0;

		isStartedPowerFight = false;
		isWaitingForPower = false;

		isEndPowerFight = false;

		opUltimateSkill = null;

		skillPower = 0;

		moveDirection = transform.localScale.x > 0 ? 1 : -1;

		currentDistance = startDistance;
		Vector3 endDirection = startPoint.right * moveDirection;
		// Initial layout at startDistance, e.g. 100: endPoint sits 100 units along the beam
		// direction.
		endPoint.position = startPoint.position + endDirection * currentDistance;

		Vector2 size = boxCollider2D.size;
		size.x = currentDistance;
		boxCollider2D.size = size;

		Vector2 offset = size;
		offset.y = 0;
		// Half the width as x offset keeps the collider spanning from the pivot outward; width 100
		// gives offset (50, 0).
		offset.x /= 2;
		boxCollider2D.offset = offset;

		Vector3 scale = midPoint.localScale;
		// The padding is excluded from the stretched middle: distance 100, midPadding 10, sprite
		// width 30 gives scale 3.
		scale.x = (currentDistance - midPadding)/midSprWidth;
		midPoint.localScale = scale;
	}

	protected override void _Update () {
		if (endSkill) {
			return;
		}

		// While power is being chosen the beam neither grows nor hits anything.
		if (isWaitingForPower) {
			return;
		}

		Move();
		CheckHit();
		base._Update();
	}

	private void Move() {
		// After a power fight, speed is overridden: a winner still touching a beam pushes at 200,
		// a winner with no beam in contact goes moveSpeed + 200, and a loser retracts at -200.
		if (isStartedPowerFight && isEndPowerFight) {
			if (isWinPowerFight) {
				if (isHittingKiBeam) {
					currentSpeed = 200;
				} else {
					currentSpeed = moveSpeed + 200;
				}
			} else {
				currentSpeed = -200;
			}
		}
		Vector3 endDirection = startPoint.right * moveDirection;
		// Length grows by speed times frame time, e.g. speed 200 at 0.02 s adds 4 units; the
		// collider and sprite are then refit as in InitSkill.
		currentDistance += currentSpeed*Time.deltaTime;
		endPoint.position = startPoint.position + endDirection * currentDistance;

		Vector2 size = boxCollider2D.size;
		size.x = currentDistance;
		boxCollider2D.size = size;

		Vector2 offset = size;
		offset.y = 0;
		offset.x/= 2;
		boxCollider2D.offset = offset;

		Vector3 scale = midPoint.localScale;
		scale.x = (currentDistance - midPadding)/midSprWidth;
		midPoint.localScale = scale;

		// Only a negative speed can bring the length below startDistance, as after a lost power
		// fight; the owner's state is then refreshed.
		if (currentDistance < startDistance) {
			UltimateSkillStateParam param = new UltimateSkillStateParam(true, true, true);
			m_Owner.currentState.RefreshState(param);
		}
	}

	private void CheckHit() {
		// The cast box is centred between both ends, as long as the beam and height tall, rotated
		// with startPoint; zero distance makes it an overlap test.
		Vector3 center = (startPoint.position + endPoint.position)/2;
		float dis = Vector3.Distance(startPoint.position, endPoint.position);
		Vector2 size = new Vector2(dis, height);

		RaycastHit2D[] hits = Physics2D.BoxCastAll(center, size, startPoint.eulerAngles.z, Vector2.zero, 0, targetMask);
		isHittingKiBeam = false;
		int count = hits.Length;
		if(count > 0) {
			for (int i = 0; i < count; i++) {
				if (hits[i].transform.Equals (_mTrans)) {
					continue;
				}

				if (hits[i].collider.CompareTag("KI_MOVE")) {
					BaseSkill skill = hits[i].collider.GetComponent<BaseSkill>();
					if (skill != null) {
						// Ki blasts touching the beam are destroyed without any team check.
						if (skill.skillType == KI_MOVE_TYPE.KI_BLAST) {
							skill.GetDestroy();
						} else if (skill.skillType == KI_MOVE_TYPE.KI_BEAM) {
							isHittingKiBeam = true;

							// A clash starts at most once per beam and only if both beams see an
							// opponent hitbox ahead; speed drops to 0, and break stops scanning
							// the remaining hits this frame.
							if(!isStartedPowerFight && skill.CanHitOppenent() && CanHitOppenent()) {
								isStartedPowerFight = true;
								opUltimateSkill = skill;
								UltimateSkillStateParam param = new UltimateSkillStateParam(false, true, false);
								m_Owner.currentState.RefreshState(param);
								currentSpeed = 0;

								if (m_Owner is PlayerControl) {
									StartCoroutine(WaitForPlayerGetPower());
								} else {
									StartCoroutine(WaitForBotGetPower());
								}

								break;
							}
						}
					}
				} else {
					HitboxArea hitArea = hits[i].collider.GetComponent<HitboxArea>();
					if(hitArea != null) {
						// Light hits need more than 0.15 s between them, so five take at least
						// about 0.6 s after the first; the effect is placed 10 units back along
						// startPoint.right from the target.
						if (hitTime < 5) {
							if ((Time.time - lastHitTime) > 0.15f) {
								hitTime += 1;
								lastHitTime = Time.time;
								hitArea.parent.OnGetHit(hitNormal, hits[i].point, startPoint.right);
									
								Transform hitFX = m_Owner.effectSpam.SpawnPrefab(hitNormal.hitFx);
								hitFX.position = hitArea.parent.cacheTrans.position + startPoint.right * -10;
							}
						} else {
							// The final hit has no cooldown check; it uses hitData at the contact
							// point and ends the beam.
							hitArea.parent.OnGetHit(hitData, hits[i].point, startPoint.right);
							Transform hitFX = m_Owner.effectSpam.SpawnPrefab(hitData.hitFx);
							hitFX.position = hits[i].point;

							EndGalickGun();
							break;
						}
					}
				}
			}
		}
	}

	public override bool CanHitOppenent() {
		// The cast box is 2000 wide and centred 1000 units ahead, so it covers the line from
		// startPoint out to 2000 units; the first hitbox area found returns true.
		Vector3 endDirection = startPoint.right * moveDirection;
		Vector3 startPos = startPoint.position;
		Vector3 endPos = startPos + endDirection*1000;
		Vector2 size = new Vector2(2000, height);
		RaycastHit2D[] hits = Physics2D.BoxCastAll(endPos, size, startPoint.eulerAngles.z, Vector2.zero, 0, targetMask);
		int count = hits.Length;
		if(count > 0) {
			for (int i = 0; i < count; i++) {
				if (hits[i].transform.Equals (_mTrans)) {
					continue;
				}

				if (hits[i].collider.CompareTag("KI_MOVE")) {
					continue;
				}

				HitboxArea hitArea = hits[i].collider.GetComponent<HitboxArea>();
				if(hitArea != null) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Player side of a clash: shows the power bar, waits at least one frame and then until it
	/// reports done, and compares powers; a tie counts as a win here.
	/// </summary>
	private IEnumerator WaitForPlayerGetPower() {
		isWaitingForPower = true;

		SingletonMono<InGameGUI>.I.powerBar.ActivePowerBar();
		yield return null;

		while(!SingletonMono<InGameGUI>.I.powerBar.IsDone) {
			yield return null;
		}

		skillPower = SingletonMono<InGameGUI>.I.powerBar.GetPower();

		int opPower = opUltimateSkill.GetSkillPower();
		string score = string.Format("{0} VS {1}", skillPower, opPower);
		if (skillPower >= opPower) {
			SingletonMono<InGameGUI>.I.powerBar.SetResult(score, "WIN");
		} else {
			SingletonMono<InGameGUI>.I.powerBar.SetResult(score, "LOSE");
		}
		// Released before the one-second result display, so the beam resumes updating at speed 0
		// until results are set below.
		isWaitingForPower = false;
			
		yield return new WaitForSeconds(1);
		SingletonMono<InGameGUI>.I.powerBar.DisablePowerBar();

		SetPowerFightResult(skillPower >= opPower);
		// The opponent gets the inverse, so exactly one side wins.
		opUltimateSkill.SetPowerFightResult(skillPower < opPower);
	}

	/// <summary>
	/// Bot side only picks a power after one frame, an int from 600 to 999; it sets no result, so
	/// isEndPowerFight changes only via SetPowerFightResult.
	/// </summary>
	private IEnumerator WaitForBotGetPower() {
		isWaitingForPower = true;

		yield return null;
		skillPower = UnityEngine.Random.Range(600, 1000);

		isWaitingForPower = false;
	}

	/// <summary>
	/// Flags take effect in Move on the next updated frame.
	/// </summary>
	public override void SetPowerFightResult(bool isWin) {
		isWinPowerFight = isWin;
		isEndPowerFight = true;
	}

	public override int GetSkillPower() {
		return skillPower;
	}

	/// <summary>
	/// Despawns at once, with no shrink tween.
	/// </summary>
	public override void GetDestroy () {
		endSkill = true;
		m_Owner.effectSpam.DespawnPrefab(_mTrans);
	}

	private void EndGalickGun() {
		// endSkill stops updates immediately; the beam is squashed to y scale 0.1 over 0.1 s, and
		// the owner's state is refreshed when the tween completes.
		endSkill = true;

		_mTrans.DOScaleY(0.1f, 0.1f).OnComplete(() => {
			UltimateSkillStateParam param = new UltimateSkillStateParam(true, false, false);
			m_Owner.currentState.RefreshState(param);
		});
	}

	protected override void OnPauseGame(bool isPause) {
		// Freezing the animator speed keeps the beam visuals still during a pause.
		if (isPause) {
			GetComponent<Animator>().speed = 0;
		} else {
			GetComponent<Animator>().speed = 1;
		}
		base.OnPauseGame(isPause);
	}
}
