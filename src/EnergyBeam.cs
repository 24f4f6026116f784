/*
 * Draws a beam from three sprites. startPoint stays fixed, endPoint sits currentDistance along the
 * beam axis, and the middle sprite and box collider stretch to match. Each _Update lengthens the
 * beam and checks overlaps: five spaced normal hits, then a final hit. When two beams meet and
 * both can reach an opponent, they freeze at a shared point. A power value comes from the player's
 * bar or is chosen at random for a bot, and the winner extends while the loser retracts.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class EnergyBeam : BaseSkill {

	public float moveSpeed = 1;
	private float moveDirection = 1;

	private Vector2 offset = new Vector2(0, 0);
	private Vector2 textureScale = new Vector2(1, 1);


	private Transform _mTrans;

	[SerializeField]
	private float height;

	[SerializeField]
	private Transform startPoint;

	[SerializeField]
	private Transform midPoint;

	[SerializeField]
	private Transform endPoint;

	[SerializeField]
	private GameObject BEAM_FIGHT_OBJ;

	private float currentSpeed;

	private float midSprWidth;
	private float startSprWidth;
	private float endSprWidth;
	private float offsetWidth;
	private float currentDistance;

	private BoxCollider2D boxCollider2D;

	private HitData hitNormal;

	private HitData hitData;

	private float lastHitTime;
	private int hitTime;

	private bool isStartedPowerFight;
	private bool isWinPowerFight;
	private bool isEndPowerFight;
	private bool isHittingKiBeam;
	private BaseSkill opUltimateSkill;

	private int skillPower;

	public override void InitSkill (BaseCharacter _owner, bool isActive_ = true){

		base.InitSkill (_owner, isActive_);

		_mTrans = transform;

		hitData = m_Owner.GetHitData (HitDataIndexName.ULTIMATE_MOVE_0);
		hitNormal = m_Owner.GetHitData (HitDataIndexName.ULTIMATE_MOVE_1);

		// Sprite widths are read only while boxCollider2D is unassigned, so a reused beam skips
		// them. Example: widths 20, 10 and 30 give offsetWidth 40, and the starting length 50
		// gives a middle scale of (50 - 40) / 10 = 1.
		if (boxCollider2D == null) {
			startSprWidth = startPoint.GetComponent<SpriteRenderer> ().sprite.rect.size.x;
			midSprWidth = midPoint.GetComponent<SpriteRenderer> ().sprite.rect.size.x;
			endSprWidth = endPoint.GetComponent<SpriteRenderer> ().sprite.rect.size.x;
			offsetWidth = startSprWidth + endSprWidth - midSprWidth;
			boxCollider2D = GetComponent<BoxCollider2D> ();
		}

		BEAM_FIGHT_OBJ.SetActive (false);

		currentSpeed = moveSpeed;
		lastHitTime = 0;
		hitTime = 0;

		isStartedPowerFight = false;
		isEndPowerFight = false;
		opUltimateSkill = null;
		skillPower = 0;

		// Y scale returns to 1 because DelayDestroy and EndEnergyBeam shrink it. The sign of the x
		// scale decides whether the beam grows along or against startPoint.right.
		Vector3 localScale = _mTrans.localScale;
		localScale.y = 1;
		_mTrans.localScale = localScale;
		moveDirection = localScale.x > 0 ? 1 : -1;

		currentDistance = startSprWidth + endSprWidth;
		DrawBeam ();
	}

	protected override void _Update () {
		if (endSkill) {
			return;
		}

		// During an undecided power fight the beam is frozen, with no movement, hit checks or base
		// update.
		if (isStartedPowerFight && !isEndPowerFight) {
			return;
		}

		Move();
		CheckHit ();

		base._Update ();
	}

	void Move() {

		// isHittingKiBeam comes from the previous frame's CheckHit, since Move runs first. A loser
		// at -200 shrinks until it drops below startSprWidth.
		if (isStartedPowerFight && isEndPowerFight) {
			if (isWinPowerFight) {
				if (isHittingKiBeam) {
					currentSpeed = 200;
				} else {
					currentSpeed = moveSpeed + 200;
				}
			}
			else {
				currentSpeed = -200;
			}
		}

		currentDistance += currentSpeed * Time.deltaTime;
		DrawBeam ();

		// The owner's state is refreshed with all flags true on every frame the length stays below
		// the start sprite's width.
		if (currentDistance < startSprWidth) {
			UltimateSkillStateParam param = new UltimateSkillStateParam (true, true, true);
			m_Owner.currentState.RefreshState (param);
		}
	}

	void DrawBeam() {
		Vector3 targetPoint = startPoint.right * moveDirection;

		endPoint.position = startPoint.position + targetPoint * currentDistance;

		// The collider's width equals currentDistance and its offset is half of it. This makes the
		// box span from the beam origin to its end rather than being centered there.
		Vector2 tmpVector2 = boxCollider2D.size;
		tmpVector2.x = currentDistance;
		boxCollider2D.size = tmpVector2;

		tmpVector2.y = 0;
		tmpVector2.x /= 2.0f;
		boxCollider2D.offset = tmpVector2;

		Vector3 localScaleMid = midPoint.localScale;

		localScaleMid.x = (currentDistance - offsetWidth) / midSprWidth;
		midPoint.localScale = localScaleMid;
	}

	void CheckHit() {
		Vector3 midpoint = (startPoint.position + endPoint.position) / 2;
		float width = Vector3.Distance (startPoint.position, endPoint.position);

		Vector2 boxCastSize = new Vector2 (width, height);
		RaycastHit2D[] boxCastHits = Physics2D.BoxCastAll(midpoint, boxCastSize, 
			startPoint.eulerAngles.z, Vector2.zero, 0, targetMask);

		// Result order matters. A beam found after a character hitbox in the same cast is ignored,
		// and hitboxes found after a beam are skipped.
		isHittingKiBeam = false;
		bool isFoundOpponent = false;

		int hitLen = boxCastHits.Length;
		if (hitLen > 0) {

			for (int i = 0; i < hitLen; i++) {

				if (boxCastHits [i].transform.Equals (_mTrans)) {
					continue;
				}

				if (boxCastHits [i].collider.CompareTag ("KI_MOVE")) {
					BaseSkill kiMove = boxCastHits [i].collider.GetComponent<BaseSkill> ();

					if (kiMove != null) {
						if (kiMove.skillType == KI_MOVE_TYPE.KI_BLAST) {
							kiMove.GetDestroy ();
						} else if (kiMove.skillType == KI_MOVE_TYPE.KI_BEAM && !isFoundOpponent) {

							isHittingKiBeam = true;

							// A fight starts once, only if both beams' forward casts reach a
							// character hitbox. No damage was dealt earlier in this loop.
							if (!isStartedPowerFight && kiMove.CanHitOppenent () && CanHitOppenent()) {
								currentSpeed = 0;

								isStartedPowerFight = true;
								opUltimateSkill = kiMove;

								UltimateSkillStateParam param = new UltimateSkillStateParam (false, true, false);
								m_Owner.currentState.RefreshState (param);

								BeamFightHandle ();
								break;
							}
						}
					}

				} else {
					if (!isHittingKiBeam) {
						HitboxArea hitArea = boxCastHits [i].collider.GetComponent<HitboxArea> ();
						if (hitArea != null) {

							isFoundOpponent = true;

							// Five normal hits, each more than 0.15 s apart, are followed by a
							// final hit with the other hit data after 0.1 s, which ends the beam.
							if (hitTime < 5) {
								if (Time.time - lastHitTime > 0.15f) {
									hitTime++;
									lastHitTime = Time.time;
									hitArea.parent.OnGetHit (hitNormal, boxCastHits [i].point, startPoint.right);

									Transform hitFX = m_Owner.effectSpam.SpawnPrefab (hitNormal.hitFx);
									hitFX.position = hitArea.parent.cacheTrans.position + startPoint.right * -10;
								}
							} else {
								if (Time.time - lastHitTime > 0.1f) {
								
									hitArea.parent.OnGetHit (hitData, boxCastHits [i].point, startPoint.right);

									Transform hitFX = m_Owner.effectSpam.SpawnPrefab (hitData.hitFx);
									hitFX.position = boxCastHits [i].point;

									EndEnergyBeam ();
									break;
								}
							}
						}
					}
				}
			}
		}
	}

	public override bool CanHitOppenent() {
		Vector3 targetPoint = startPoint.right * moveDirection;
		Vector3 _startPoint = startPoint.position;
		// The 2000-wide box is centered 1000 units ahead, so it spans from startPoint out to 2000
		// units along the beam. The first character hitbox found returns true.
		Vector3 _endPoint = _startPoint + targetPoint * 1000;

		Vector2 boxCastSize = new Vector2 (2000, height);
		RaycastHit2D[] boxCastHits = Physics2D.BoxCastAll(_endPoint, boxCastSize, 
			startPoint.eulerAngles.z, Vector2.zero, 0, targetMask);


		int hitLen = boxCastHits.Length;
		if (hitLen > 0) {

			for (int i = 0; i < hitLen; i++) {

				if (boxCastHits [i].transform.Equals (_mTrans)) {
					continue;
				}

				if (boxCastHits [i].collider.CompareTag ("KI_MOVE")) {
					continue;
				}

				HitboxArea hitArea = boxCastHits [i].collider.GetComponent<HitboxArea> ();
				if (hitArea != null) {
					return true;
				}
			}
		}

		return false;
	}

	void BeamFightHandle() {
		// Each beam is drawn 4 units past the midpoint of the two ends so they overlap.
		// StartBeamFight then makes the other beam freeze and start its own coroutine.
		Vector3 pointFighting = (opUltimateSkill.GetBeamEndPoint () + endPoint.position) / 2;

		currentDistance = Vector3.Distance (startPoint.position, pointFighting) + 4;

		DrawBeam ();

		if (m_Owner is PlayerControl) {
			StartCoroutine (WaitForPlayerGetPower ());
		} else {
			StartCoroutine (WaitForBotGetPower ());
		}

		opUltimateSkill.StartBeamFight (this, pointFighting);
	}

	public override void StartBeamFight(BaseSkill opBeam, Vector3 fightPoint) {
		currentSpeed = 0;

		isStartedPowerFight = true;

		UltimateSkillStateParam param = new UltimateSkillStateParam (false, true, false);
		m_Owner.currentState.RefreshState (param);

		opUltimateSkill = opBeam;

		currentDistance = Vector3.Distance (startPoint.position, fightPoint) + 4;
		DrawBeam ();

		if (m_Owner is PlayerControl) {
			StartCoroutine (WaitForPlayerGetPower ());
		} else {
			StartCoroutine (WaitForBotGetPower ());
		}
	}

	IEnumerator WaitForPlayerGetPower()
	{
		BEAM_FIGHT_OBJ.SetActive (true);

		var inGameGUI = SingletonMono<InGameGUI>.I;
		inGameGUI.powerBar.ActivePowerBar ();

		yield return null;

		while(!inGameGUI.powerBar.IsDone) {
			yield return null;
		}

		skillPower = inGameGUI.powerBar.GetPower ();
		int opPower = opUltimateSkill.GetSkillPower ();

		string score = string.Format ("{0} VS {1}", skillPower, opPower);

		// Ties go to this side because of >=, and both beams get opposite results after a
		// one-second display.
		if (skillPower >= opPower) {
			inGameGUI.powerBar.SetResult (score, "WIN");
		} else {
			inGameGUI.powerBar.SetResult (score, "LOSE");
		}

		yield return new WaitForSeconds (1.0f);

		inGameGUI.powerBar.DisablePowerBar ();

		SetPowerFightResult (skillPower >= opPower);
		opUltimateSkill.SetPowerFightResult (skillPower < opPower);
	}

	IEnumerator WaitForBotGetPower()
	{
		BEAM_FIGHT_OBJ.SetActive (true);

		yield return null;


		// Int Range excludes the maximum, giving 600 to 999. This coroutine sets no result, so the
		// outcome arrives only through SetPowerFightResult.
		skillPower = UnityEngine.Random.Range(600, 1000);
	}

	public override void SetPowerFightResult(bool isWin) {
		isWinPowerFight = isWin;
		isEndPowerFight = true;
	}

	public override int GetSkillPower() {
		return skillPower;
	}

	public override Vector3 GetBeamEndPoint() {
		return endPoint.position;
	}

	/// <summary>
	/// Stops the beam at once, then after one second shrinks it to a thin line and refreshes the
	/// owner's state without despawning it.
	/// </summary>
	public override void SpecialHitBeam() {
		BEAM_FIGHT_OBJ.SetActive (true);
		endSkill = true;
		StartCoroutine ("DelayDestroy");
	}

	IEnumerator DelayDestroy()
	{
		yield return new WaitForSeconds (1.0f);

		_mTrans.DOScaleY (0.1f, 0.1f).OnComplete (() => {
			UltimateSkillStateParam param = new UltimateSkillStateParam (true, false, false);
			m_Owner.currentState.RefreshState (param);
		});
	}

	public override void GetDestroy()  {
		endSkill = true;
		m_Owner.effectSpam.DespawnPrefab (_mTrans);
	}

	void EndEnergyBeam() {
		endSkill = true;

		_mTrans.DOScaleY (0.1f, 0.1f).OnComplete (() => {
			UltimateSkillStateParam param = new UltimateSkillStateParam (true, false, false);
			m_Owner.currentState.RefreshState (param);
		});
	}

	protected override void OnPauseGame(bool isPause) {
		if (isPause) {
			GetComponent<Animator> ().speed = 0;
		} else {
			GetComponent<Animator> ().speed = 1;
		}

		base.OnPauseGame (isPause);
	}

}
