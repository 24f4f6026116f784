/*
 * Builds and runs the player's fighter. InitFighter caches child transforms and components, fills
 * a state array indexed by StateID, then loads stats from the power config for the current level.
 * Each frame, input is polled first, then the current state runs and may switch through
 * ChangeState or ChangeQueueState, both of which notify the opponent. Hits travel from HitOpponent
 * on the attacker to OnGetHit on the defender, which resolves block, counter and damage and enters
 * a hit state. TransformPower and PowerUpLevel reload stats mid-fight while keeping the HP already
 * lost.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerControl : BaseCharacter
{
    [HideInInspector]
    public InputManager inputCtr;

    /// <summary>
    /// The order matters. levelPowerInfo must be set before MakeFighter and MakeFSM, which read it,
    /// and MakeFighter must run first because LoadLevelPower inside MakeFSM uses the animator and
    /// effectSpam it caches.
    /// </summary>
    public override void InitFighter(CharacterInfo _lvPowerInfo)
    {
        team = TEAM.BLUE;
        // In training mode OnGetDame skips damage, so hits still play their states but HP never
        // drops.
        _trainingMode = SingletonMono<GameManager>.I.gameMode == GameMode.TRANING;
        this.levelPowerInfo = _lvPowerInfo;
        hub = SingletonMono<InGameGUI>.I.p1Hub;
        MakeFighter();
        MakeFSM();
    }

    public override void OnStartFight()
    {
        ChangeState(StateID.IDLE_STATE);
    }

    private void MakeFighter()
    {
        gameObject.name = "Player_" + levelPowerInfo.fighterName;

        this.cacheTrans = transform;

        this.bodyTrans = cacheTrans.Find("BODY");

        // An empty child of BODY serves as a scratch point. CalculatorSpawnPosition moves it to a
        // local offset and reads back the world position, so the body's flip and tilt apply to the
        // offset.
        var tmpObj = new GameObject();
        tmpObj.transform.SetParent(bodyTrans);
        tmpObj.transform.localPosition = Vector3.zero;
        tmpObj.transform.localScale = Vector3.one;
        this.tmpTrans = tmpObj.transform;

        this.effectSpam = GetComponent<FighterEffectSpam>();
        this.effectSpam.InitFX(this.levelPowerInfo.effectData);

        this.audioHandle = GetComponent<AudioHandle>();
        this.audioHandle.InitAudio(this.levelPowerInfo.soundData);

        this.ghostEffect = GetComponentInChildren<GhostEffect>();

        this.outlineEffect = GetComponentInChildren<CharacterOutline>();

        //get compoent
        this.animator = GetComponent<Animator>();

        this.moveHandler = GetComponent<FighterMoveController2D>();

        // A new InputManager is created on each init, and _Update polls it every frame before the
        // state runs.
        this.inputCtr = new InputManager();
    }

    /// <summary>
    /// Every StateID cast to an index must be below StateID.MAX. Slots left unfilled stay null, and
    /// ChangeState and ChangeQueueState ignore them.
    /// </summary>
    private void MakeFSM()
    {
        allState = new BasicState[(int)StateID.MAX];
        allState[(int)StateID.NULL_STATE] = new NullState();
        allState[(int)StateID.IDLE_STATE] = new PlayerIdleState(this);
        allState[(int)StateID.MOVE_STATE] = new PlayerMoveState(this);
        allState[(int)StateID.PUSH_MOVE_STATE] = new PlayerPushMoveState(this);
        allState[(int)StateID.BLOCK_STATE] = new PlayerBlockState(this);
        allState[(int)StateID.COUNTER_STATE] = new PlayerCounterState(this);
        allState[(int)StateID.COUNTER_ACTIVE_STATE] = new PlayerCounterActiveState(this);
        allState[(int)StateID.CHARGE_KI_STATE] = new PlayerChargeEnergyState(this);
        allState[(int)StateID.POWER_UP_STATE] = new PlayerPowerUpState(this);
        allState[(int)StateID.TRANSFORM_STATE] = new PlayerTransformState(this);
        allState[(int)StateID.DASH_ATTACK_STATE] = new PlayerDashAtkState(this);
        allState[(int)StateID.DASH_STATE] = new PlayerDashState(this);
        allState[(int)StateID.ATTACK_COMBO_0_STATE] = new PlayerAtkComboState(this, StateID.ATTACK_COMBO_0_STATE);
        allState[(int)StateID.ATTACK_COMBO_1_STATE] = new PlayerAtkComboState(this, StateID.ATTACK_COMBO_1_STATE);
        allState[(int)StateID.ATTACK_COMBO_2_STATE] = new PlayerAtkComboState(this, StateID.ATTACK_COMBO_2_STATE);
        allState[(int)StateID.ATTACK_COMBO_3_STATE] = new PlayerAtkComboState(this, StateID.ATTACK_COMBO_3_STATE);
        allState[(int)StateID.ATTACK_STRONG_STATE] = new PlayerAtkStrongState(this);
        allState[(int)StateID.NORMAL_KI_SKILL_STATE] = new PlayerNormalSkillState(this);
        allState[(int)StateID.ULTIMATE_KI_SKILL_STATE] = new PlayerUltimateSkillState(this);
        allState[(int)StateID.SPECIAL_KI_SKILL_STATE] = new PlayerSpecialSkillState(this);
        allState[(int)StateID.HIT_NORMAL_STATE] = new PlayerHitNormalState(this);
        allState[(int)StateID.HIT_HARD_STATE] = new PlayerHitHardState(this);
        allState[(int)StateID.DEAD_STATE] = new PlayerDeadState(this);
        allState[(int)StateID.WIN_STATE] = new PlayerWinState(this);
        // Stats load only after every state exists, because LoadStateData calls LoadConfigData on
        // each filled slot. currentState starts as the null state until OnStartFight switches to
        // idle.
        LoadLevelPower();
        this.currentState = allState[(int)StateID.NULL_STATE];
    }

    private void LoadStateData()
    {
        int tmpLen = allState.Length;
        for (int i = 0; i < tmpLen; ++i)
        {
            if (allState[i] != null)
            {
                allState[i].LoadConfigData();
            }
        }

        // Registers every non-null hitFx in the character info with the effect spawner, so hits
        // can spawn it later.
        int hitLenght = this.levelPowerInfo.hitDataList.Length;
        for (int i = 0; i < hitLenght; i++)
        {
            if (this.levelPowerInfo.hitDataList[i].hitFx != null)
            {
                this.effectSpam.AddNewPrefab(this.levelPowerInfo.hitDataList[i].hitFx, 1, 10);
            }
        }
    }

    public void LoadLevelPower()
    {
        // Each load from the stored level reopens the power-up, and PowerUpLevel closes it again.
        canPowerUp = true;

        // The transform button is enabled only when the form named by transformLevel is unlocked.
        this.canTransform = SingletonMono<DataManager>.I.IsUnlockCharacter(levelPowerInfo.transformLevel);
        SingletonMono<InputGUIHandle>.I.EnableTransform(this.canTransform);

        ChangeAnimationController(this.levelPowerInfo.animatorController);

        ConfigWarriorPowerRecord powerData = ConfigDataManager.configWarriorPower.GetRecord(this.levelPowerInfo.powerLv);
        this.maxKI = powerData.max_ki;
        // A fresh load starts KI at half of maxKI and HP at full.
        this.KI = this.maxKI / 2;

        this.maxHP = powerData.max_hp;
        this.HP = this.maxHP;

        this.def = powerData.def;

        this.damage_base = powerData.damage;
        this._moveSpeed.x = powerData.speed_x;
        this._moveSpeed.y = powerData.speed_y;
        // The boost item adds 0.5 to damage_base and 50 to both speed axes, so a damage of 2
        // becomes 2.5. TransformPower and PowerUpLevel apply it again because each reload
        // overwrites these stats from the config.
        if (SingletonMono<GameManager>.I.isUsedBoostItem)
        {
            this.damage_base = this.damage_base + 0.5f;
            this._moveSpeed.x += 50;
            this._moveSpeed.y += 50;
        }

        LoadStateData();
    }

    public void TransformPower()
    {
        canPowerUp = true;
        this.outlineEffect.DisableOutline();

        // The record is fetched with the old transformLevel before levelPowerInfo is replaced, so
        // it names the form being entered.
        ConfigWarriorRecord config_warrior = ConfigDataManager.configWarrior.GetWarriorById(this.levelPowerInfo.transformLevel);
        hub.SetAvatar(config_warrior.GetFullAvatar());
        this.levelPowerInfo = SingletonMono<InGameManager>.I.LoadCharacterInfo(config_warrior.config_asset);
        this.canTransform = SingletonMono<DataManager>.I.IsUnlockCharacter(levelPowerInfo.transformLevel);
        SingletonMono<InputGUIHandle>.I.EnableTransform(this.canTransform);

        ChangeAnimationController(this.levelPowerInfo.animatorController);

        ConfigWarriorPowerRecord powerData = ConfigDataManager.configWarriorPower.GetRecord(this.levelPowerInfo.powerLv);
        // maxKI takes the new value, but current KI is kept, unlike in LoadLevelPower and
        // PowerUpLevel.
        this.maxKI = powerData.max_ki;

        int oldMaxHP = this.maxHP;
        this.maxHP = powerData.max_hp;
        // HP keeps the damage already taken. For example, HP 600 of 1000 with a new max of 1500
        // becomes 1100.
        this.HP = this.HP + this.maxHP - oldMaxHP;

        this.def = powerData.def;

        this.damage_base = powerData.damage;
        this._moveSpeed.x = powerData.speed_x;
        this._moveSpeed.y = powerData.speed_y;
        if (SingletonMono<GameManager>.I.isUsedBoostItem)
        {
            this.damage_base = this.damage_base + 0.5f;
            this._moveSpeed.x += 50;
            this._moveSpeed.y += 50;
        }

        // Reloads state configs and registers the new form's hit effects, then swaps its sounds.
        LoadStateData();

        this.audioHandle.LoadAudio(this.levelPowerInfo.soundData);
    }

    /// <summary>
    /// Applies the stats of powerLv + 1 without changing levelPowerInfo. A later LoadLevelPower
    /// reads the config from the stored level again, and TransformPower reads it from the new
    /// form's level.
    /// </summary>
    public void PowerUpLevel()
    {
        canPowerUp = false;
        this.outlineEffect.SetOutlineColor(levelPowerInfo.outlineColor);

        int newPowerLv = this.levelPowerInfo.powerLv + 1;
        ConfigWarriorPowerRecord powerData = ConfigDataManager.configWarriorPower.GetRecord(newPowerLv);
            this.maxKI = powerData.max_ki;
        this.KI = this.maxKI / 2;

        int oldMaxHP = this.maxHP;
        this.maxHP = powerData.max_hp;
        // For example, HP 300 of 800 with a new max of 900 becomes 400.
        this.HP = this.HP + this.maxHP - oldMaxHP;

        this.def = powerData.def;

        this.damage_base = powerData.damage;
        this._moveSpeed.x = powerData.speed_x;
        this._moveSpeed.y = powerData.speed_y;
        if (SingletonMono<GameManager>.I.isUsedBoostItem)
        {
            this.damage_base = this.damage_base + 0.5f;
            this._moveSpeed.x += 50;
            this._moveSpeed.y += 50;
        }
    }

    private void ChangeAnimationController(string animatorController)
    {
        // The controller is loaded from the Resources folder under Animator/, using the name given
        // in the character info.
        string path = string.Format("Animator/{0}", animatorController);
        animator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load(path);
    }

    /// <summary>
    /// Input is read before the state runs, so states see this frame's input. ExcuseState runs
    /// before CheckNextState, so a state acts for the frame before it decides to switch.
    /// </summary>
    protected override void _Update()
    {
        //update input
        this.inputCtr.UpdateInput();

        //update state
        this.currentState.ExcuseState();
        this.currentState.CheckNextState();
        //end update state

        base._Update();
    }

    /// <summary>
    /// Applies the transition stored in queueState and queueParam, then clears both. A dead fighter
    /// ignores it. If the queued slot is empty, the queue is left as it was.
    /// </summary>
    public void ChangeQueueState()
    {
        if (_isDead == true)
        {
            return;
        }

        BasicState tmpState = GetState(this.queueState);
        if (tmpState != null)
        {
            this.currentState.ExitState();
            this.currentState = tmpState;
            this.currentState.EnterState(this.queueParam);
            // The opponent is told which state was entered, the same as in ChangeState.
            this.opponent.AlertBOT(this.queueState);
            this.queueState = StateID.NULL_STATE;
            this.queueParam = null;
        }
    }

    public void ChangeState(StateID changeState, StateParam param = null)
    {
        if (_isDead == true)
        {
            return;
        }

        BasicState tmpState = GetState(changeState);
        if (tmpState != null)
        {
            this.currentState.ExitState();
            this.currentState = tmpState;
            this.currentState.EnterState(param);
            this.opponent.AlertBOT(changeState);
        }
    }

    private void ClearQueueState()
    {
        this.queueState = StateID.NULL_STATE;
        this.queueParam = null;
    }

    /// <summary>
    /// Indexes allState directly by enum value and returns null for unfilled slots.
    /// </summary>
    private BasicState GetState(StateID stateId)
    {
        return allState[(int)stateId];
    }

    /// <summary>
    /// This calls into the slot it finds, so it is valid only for states that MakeFSM filled.
    /// </summary>
    public bool CanEnterState(StateID stateId)
    {
        return this.allState[(int)stateId].CanEnterState();
    }

    /// <summary>
    /// Flips BODY by x scale toward the opponent; when both x positions are equal it faces left. On
    /// the ground the body's right stays world right. In the air it tilts along the line to the
    /// opponent, reversed when facing left because the -1 scale mirrors the body, so the tilt still
    /// points at the opponent.
    /// </summary>
    public void UpdateFacingEnemy()
    {
        Vector3 tmpDirection;
        if (opponent.cacheTrans.position.x > cacheTrans.position.x)
        {
            this.isFacingRight = true;
            this.bodyTrans.localScale = new Vector3(1, 1, 1);
            if (moveHandler.IsGrounded == true)
            {
                tmpDirection = Vector3.right;
            }
            else
            {
                tmpDirection = Vector3.Normalize(opponent.cacheTrans.position - cacheTrans.position);
            }
        }
        else
        {
            this.isFacingRight = false;
            this.bodyTrans.localScale = new Vector3(-1, 1, 1);
            if (moveHandler.IsGrounded == true)
            {
                tmpDirection = Vector3.right;
            }
            else
            {
                tmpDirection = Vector3.Normalize(cacheTrans.position - opponent.cacheTrans.position);
            }
        }
        bodyTrans.right = tmpDirection;
    }

    /// <summary>
    /// Always tilts along the line to the opponent, even on the ground.
    /// </summary>
    public void ForceFacingEnemy()
    {
        Vector3 tmpDirection;
        if (opponent.cacheTrans.position.x > cacheTrans.position.x)
        {
            this.isFacingRight = true;
            this.bodyTrans.localScale = new Vector3(1, 1, 1);
            tmpDirection = opponent.cacheTrans.position - cacheTrans.position;
        }
        else
        {
            this.isFacingRight = false;
            this.bodyTrans.localScale = new Vector3(-1, 1, 1);
            tmpDirection = cacheTrans.position - opponent.cacheTrans.position;
        }

        tmpDirection.Normalize();
        bodyTrans.right = tmpDirection;
    }

    public void StopFacingEnemy()
    {
        // Clears any tilt, while the x-scale flip stays as it was.
        bodyTrans.right = Vector3.right;
    }

    public void RecoveryKI()
    {
        // Adds the character's per-hit recovery to KI; any cap lies in the KI property.
        this.KI = this.KI + this.levelPowerInfo.kiHitRecover;
    }

    /// <summary>
    /// For example, an offset of (20, 0, 0) gives a point 20 local units ahead of the body,
    /// mirrored when the body faces left.
    /// </summary>
    public Vector3 CalculatorSpawnPosition(Vector3 offset)
    {
        this.tmpTrans.localPosition = offset;
        return tmpTrans.position;
    }

    /// <summary>
    /// On the ground the attack is horizontal along the facing. In the air it aims straight at the
    /// opponent.
    /// </summary>
    public Vector3 GetAtkDirection()
    {
        if (moveHandler.IsGrounded == true)
        {
            if (isFacingRight == true)
            {
                return cacheTrans.right;
            }
            else
            {
                return -cacheTrans.right;
            }
        }
        else
        {
            return Vector3.Normalize(opponent.cacheTrans.position - cacheTrans.position);
        }
    }

    public Vector3 GetOpDirection()
    {
        return Vector3.Normalize(opponent.cacheTrans.position - cacheTrans.position);
    }

    /// <summary>
    /// Positive when the opponent is higher than this fighter.
    /// </summary>
    public float GetOpHight()
    {
        return opponent.cacheTrans.position.y - cacheTrans.position.y;
    }

    /// <summary>
    /// Runs when this fighter's attack connects. It updates the attacker's own state for a counter,
    /// a block or a clean hit, then always forwards the hit so the opponent's OnGetHit can apply
    /// its own reaction.
    /// </summary>
    public override void HitOpponent(Vector3 position)
    {
		// A pushing player hitting an opponent in any combo step deals nothing at all.
		if (currentStateID == StateID.PUSH_MOVE_STATE && 
			(
				opponent.currentStateID == StateID.ATTACK_COMBO_0_STATE ||
				opponent.currentStateID == StateID.ATTACK_COMBO_1_STATE ||
				opponent.currentStateID == StateID.ATTACK_COMBO_2_STATE ||
				opponent.currentStateID == StateID.ATTACK_COMBO_3_STATE
			))
		{
			return;
		}

        HitData thisHitData = GetHitData(this.currentHitDataIndex);

        //Kiem tra counter
        if (this.opponent.canCounterAtk == true && this.opponent.currentStateID == StateID.COUNTER_STATE && thisHitData.canCounter == true)
        {
            //the opponent answers the counter in its own OnGetHit
        }
        //Kiem tra block
        else if (this.opponent.currentStateID == StateID.BLOCK_STATE && thisHitData.canBreakBlock == false)
        {
            // The current attack state is refreshed with the block parameters, but only the first
            // combo step shows the block effect and sound.
            AtkStateParam atkBlockParam = new AtkStateParam(false, true);
            this.currentState.RefreshState(atkBlockParam);
            if (currentStateID == StateID.ATTACK_COMBO_0_STATE)
            {
                effectSpam.SpawnBlockFX(position);
                audioHandle.PlaySound(SoundIndex.HIT_3);
            }
        }
        else
        {
            //Phat ra hieu ung hit
            if (thisHitData.hitFx != null)
            {
                Transform hitFX = effectSpam.SpawnPrefab(thisHitData.hitFx);
                // The hit effect is placed 10 units past the contact point toward the opponent.
                hitFX.position = position + (GetOpDirection() * 10);
            }

            //Play hit sound
            audioHandle.PlaySound(thisHitData.hitSound);

            //Phat ra nguoi tin hieu hit
            if (currentStateID == StateID.ATTACK_COMBO_0_STATE ||
                currentStateID == StateID.ATTACK_COMBO_1_STATE ||
                currentStateID == StateID.ATTACK_COMBO_2_STATE ||
                currentStateID == StateID.ATTACK_COMBO_3_STATE ||
                currentStateID == StateID.DASH_ATTACK_STATE)
            {
                // Only combo steps and the dash attack are told about a clean hit.
                AtkStateParam atkHitParam = new AtkStateParam(true, false);
                this.currentState.RefreshState(atkHitParam);
            }
        }

        //delete combat state
		if (currentHitDataIndex == HitDataIndexName.STRONG_ATK_MOVE)
		{
			// After a strong attack the state is refreshed with null whatever the outcome, blocked
			// or countered included.
			this.currentState.RefreshState(null);
		}

        // The hit is forwarded even when it was blocked or countered, because the opponent
        // resolves those cases in its own OnGetHit.
        opponent.OnGetHit(thisHitData, position, GetOpDirection());
    }

    private void OnGetDame(HitDamageType damageType)
    {
        if (this._trainingMode == true)
        {
            return;
        }

        // Damage is the attacker's damage_base times the integer value of damageType, truncated.
        // For example, 1.5 × 3 = 4.5 deals 4.
        int tmpDamage = (int)(this.opponent.damage_base * (int)damageType);
        this.HP = this.HP - tmpDamage;
    }

    /// <summary>
    /// hitType picks the handler. Any other hitType changes no state and leaves only the camera
    /// shake below.
    /// </summary>
    public override void OnGetHit(HitData hitData, Vector3 hitPosition, Vector3 atkDirection)
    {
		HitSatetParam hitParam = new HitSatetParam(hitData, atkDirection);
        if (hitData.hitType == HitType.NORMAL)
        {
            OnGetNormalHit(hitParam, hitPosition);
        }
        else if (hitData.hitType == HitType.HARD)
        {
            OnGetHardHit(hitParam, hitPosition);
        }
        else if (hitData.hitType == HitType.BROKEN)
        {
            OnGetBrokenHit(hitParam, hitPosition);
        }

		// The camera shakes for any hit animation other than NONE, even one that was blocked or
		// countered.
		if (hitData.hitAnimation != HitAnimation.NONE)
		{
			SingletonMono<InGameManager>.I.camControl.ShakeShort();
		}
    }

    private void OnGetNormalHit(HitSatetParam hitParam, Vector3 position)
    {
        // Blocking absorbs any normal hit, whatever canBreakBlock says. That flag is checked only
        // on the attacker's side.
        if (currentState.ID == StateID.BLOCK_STATE)
        {
			currentState.RefreshState(null);
            return;
        }
        // A successful counter sends the COUNTER hit back to the opponent with a zero hit
        // position, and takes no damage.
        if (canCounterAtk == true &&currentState.ID == StateID.COUNTER_STATE && hitParam.hitData.canCounter == true)
        {
            HitData counterHitData = GetHitData(HitDataIndexName.COUNTER);
			opponent.OnGetHit(counterHitData, Vector3.zero, GetOpDirection());
            currentState.RefreshState(null);
            if (counterHitData.hitFx != null)
            {
                Transform hitFX = effectSpam.SpawnPrefab(counterHitData.hitFx);
                hitFX.position = position + GetOpDirection();
            }
            return;
        }

        // Damage is applied in both branches. An existing hit state is refreshed so hits chain,
        // otherwise the fighter enters it.
        if (currentState.ID == StateID.HIT_NORMAL_STATE)
        {
            OnGetDame(hitParam.hitData.damageType);
            currentState.RefreshState(hitParam);
        }
        else
        {
            OnGetDame(hitParam.hitData.damageType);
            this.ChangeState(StateID.HIT_NORMAL_STATE, hitParam);
        }
    }

    private void OnGetHardHit(HitSatetParam hitParam, Vector3 position)
    {
        if (currentState.ID == StateID.BLOCK_STATE)
        {
            currentState.RefreshState(null);
            return;
        }
        // A countered hard hit works like a countered normal hit, but shows no counter effect.
        if (canCounterAtk == true &&currentState.ID == StateID.COUNTER_STATE && hitParam.hitData.canCounter == true)
        {
            HitData counterHitData = GetHitData(HitDataIndexName.COUNTER);
			opponent.OnGetHit(counterHitData, Vector3.zero, GetOpDirection());
            currentState.RefreshState(null);
            return;
        }

        // Hard hits chain only inside HIT_HARD_STATE, and from any other state they enter it.
        if (currentState.ID == StateID.HIT_HARD_STATE)
        {
            OnGetDame(hitParam.hitData.damageType);
            currentState.RefreshState(hitParam);
        }
        else
        {
            OnGetDame(hitParam.hitData.damageType);
            this.ChangeState(StateID.HIT_HARD_STATE, hitParam);
        }
    }

    /// <summary>
    /// Broken hits skip both block and counter and use the normal hit state.
    /// </summary>
    private void OnGetBrokenHit(HitSatetParam hitParam, Vector3 position)
    {
        if (currentState.ID == StateID.HIT_NORMAL_STATE)
        {
            OnGetDame(hitParam.hitData.damageType);
            currentState.RefreshState(hitParam);
        }
        else
        {
            OnGetDame(hitParam.hitData.damageType);
            this.ChangeState(StateID.HIT_NORMAL_STATE, hitParam);
        }
    }

    public override void OnWin()
    {
        ChangeState(StateID.WIN_STATE);
    }

    /// <summary>
    /// Reports the loss to the game manager and the GUI and makes the opponent win, then enters
    /// DEAD_STATE before base.OnDead runs.
    /// </summary>
    public override void OnDead()
    {
        SingletonMono<InGameManager>.I.BattleEnd(false);
        SingletonMono<InGameGUI>.I.ActEndFight(false);
        this.opponent.OnWin();
        ChangeState(StateID.DEAD_STATE);
        base.OnDead();
    }

    /// <summary>
    /// Pausing freezes the animator and the KI charge loop sound, and unpausing resumes both.
    /// </summary>
    protected override void OnPauseGame(bool isPause)
    {
        if (isPause == true)
        {
            this.animator.speed = 0;
            this.audioHandle.PauseSound(SoundIndex.KI_CHARGE_LOOP);
        }
        else
        {
            this.animator.speed = 1;
            this.audioHandle.ResumeSound(SoundIndex.KI_CHARGE_LOOP);
        }

        base.OnPauseGame(isPause);
    }
}
