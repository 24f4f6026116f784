/*
 * Runs the computer-controlled fighter on the red team. InitFighter wires up the scene components
 * and builds a table of NPC state objects indexed by StateID. LoadLevelPower then fills KI, HP,
 * defence, damage and speed from the power-level config, with HP and power-up rules that differ
 * between boss, challenge and other modes. Each update runs the current state's ExcuseState, then
 * its CheckNextState, then clears the bot's alert data. Every state change exits the old state,
 * enters the new one and alerts the opponent's bot. Hits go from HitOpponent on the attacker to
 * OnGetHit on the target, which picks block, counter or hit-stun handling and takes off HP.
 */
using System;
using UnityEngine;

public class NpcControl : BaseCharacter
{
    [HideInInspector] public BOTControl botControl;

    public override void InitFighter(CharacterInfo _lvPowerInfo)
    {
        team = TEAM.RED;
        // When true, OnGetDame returns early, so this fighter never loses HP in training.
        _trainingMode = SingletonMono<GameManager>.I.gameMode == GameMode.TRANING;
        levelPowerInfo = _lvPowerInfo;
        // TransformPower later sets the new form's avatar on this HUD panel.
        hub = SingletonMono<InGameGUI>.I.p2Hub;
        // MakeFighter must run first: MakeFSM ends in LoadLevelPower, which uses the animator and
        // effectSpam that MakeFighter looks up.
        MakeFighter();
        MakeFSM();
    }

    public override void OnStartFight()
    {
        // The first ChangeState exits the NullState that MakeFSM left as currentState.
        ChangeState(StateID.IDLE_STATE);
    }

    private void MakeFighter()
    {
        name = "NPC_" + levelPowerInfo.fighterName;
        cacheTrans = transform;
        bodyTrans = cacheTrans.Find("BODY");
        // Empty child of BODY that CalculatorSpawnPosition uses to turn body-space offsets into
        // world points, so the body's flip and rotation also apply to spawn offsets.
        GameObject tmpGO = new GameObject();
        tmpGO.transform.SetParent(bodyTrans);
        tmpGO.transform.localPosition = Vector3.zero;
        tmpGO.transform.localScale = Vector3.one;
        tmpTrans = tmpGO.transform;
        effectSpam = GetComponent<FighterEffectSpam>();
        // Effects are set up here, before LoadStateData registers the hit effect prefabs with
        // effectSpam.
        effectSpam.InitFX(levelPowerInfo.effectData);
        audioHandle = GetComponent<AudioHandle>();
        audioHandle.InitAudio(levelPowerInfo.soundData);
        ghostEffect = GetComponentInChildren<GhostEffect>();
        outlineEffect = GetComponentInChildren<CharacterOutline>();
        animator = GetComponent<Animator>();
        moveHandler = GetComponent<FighterMoveController2D>();
        botControl = GetComponent<BOTControl>();
        // The bot gets this fighter so it can drive it; AlertBOT later forwards the opponent's
        // state changes to it.
        botControl.InitData(this);
    }

    private void MakeFSM()
    {
        // Sized by raw StateID value; any StateID of MAX or more would throw in GetState. Slots
        // with no state stay null, and GetState returns null for them.
        allState = new BasicState[(int) StateID.MAX];
        allState[(int) StateID.NULL_STATE] = new NullState();
        allState[(int) StateID.IDLE_STATE] = new NPCIdleState(this);
        allState[(int) StateID.MOVE_STATE] = new NPCMoveState(this);
        allState[(int) StateID.PUSH_MOVE_STATE] = new NPCPushMoveState(this);
        allState[(int) StateID.BLOCK_STATE] = new NPCBlockState(this);
        allState[(int) StateID.COUNTER_STATE] = new NPCCounterState(this);
        allState[(int) StateID.COUNTER_ACTIVE_STATE] = new NPCCounterActiveState(this);
        allState[(int) StateID.CHARGE_KI_STATE] = new NPCChargeEnergyState(this);
        allState[(int) StateID.POWER_UP_STATE] = new NPCPowerUpState(this);
        allState[(int) StateID.TRANSFORM_STATE] = new NPCTransformState(this);
        allState[(int) StateID.DASH_STATE] = new NPCDashState(this);
        allState[(int) StateID.DASH_ATTACK_STATE] = new NPCDashAtkState(this);
        allState[(int) StateID.ATTACK_COMBO_0_STATE] = new NPCAtkComboState(this, StateID.ATTACK_COMBO_0_STATE);
        allState[(int) StateID.ATTACK_COMBO_1_STATE] = new NPCAtkComboState(this, StateID.ATTACK_COMBO_1_STATE);
        allState[(int) StateID.ATTACK_COMBO_2_STATE] = new NPCAtkComboState(this, StateID.ATTACK_COMBO_2_STATE);
        allState[(int) StateID.ATTACK_COMBO_3_STATE] = new NPCAtkComboState(this, StateID.ATTACK_COMBO_3_STATE);
        allState[(int) StateID.ATTACK_STRONG_STATE] = new NPCAtkStrongState(this);
        allState[(int) StateID.NORMAL_KI_SKILL_STATE] = new NPCNormalMoveState(this);
        allState[(int) StateID.ULTIMATE_KI_SKILL_STATE] = new NPCUltimateMoveState(this);
        allState[(int) StateID.SPECIAL_KI_SKILL_STATE] = new NPCSpecialSkillState(this);
        allState[(int) StateID.HIT_NORMAL_STATE] = new NPCHitNormalState(this);
        allState[(int) StateID.HIT_HARD_STATE] = new NPCHitHardState(this);
        allState[(int) StateID.WIN_STATE] = new NPCWinState(this);
        allState[(int) StateID.DEAD_STATE] = new NPCDeadState(this);
        // Must come after every slot is filled, because it ends in LoadStateData, which calls
        // LoadConfigData on each state object.
        LoadLevelPower();
        // Starting in NullState gives the first ChangeState or ChangeQueueState a state to exit.
        currentState = allState[(int) StateID.NULL_STATE];
    }

    private void LoadStateData()
    {
        // Only filled slots load config; StateIDs that have no state here are skipped.
        for (int i = 0, amount = allState.Length; i < amount; i++)
        {
            if (allState[i] != null)
            {
                allState[i].LoadConfigData();
            }
        }

        for (int i = 0, amount = levelPowerInfo.hitDataList.Length; i < amount; i++)
        {
            if (levelPowerInfo.hitDataList[i].hitFx != null)
            {
                // Registers each hit effect that has a prefab, so HitOpponent can later spawn it
                // with SpawnPrefab.
                effectSpam.AddNewPrefab(levelPowerInfo.hitDataList[i].hitFx, 1, 10);
            }
        }
    }

    public void LoadLevelPower()
    {
        // Swaps in this form's animator controller before any state plays an animation.
        ChangeAnimationController(levelPowerInfo.animatorController);

        ConfigWarriorPowerRecord playerPowerData = ConfigDataManager.configWarriorPower.GetRecord(
            levelPowerInfo.powerLv);

        maxKI = playerPowerData.max_ki;
        // KI starts at half of the maximum; for example, a max_ki of 100 gives 50.
        KI = maxKI / 2;

        // In boss mode, HP comes from the boss record minus the damage stored in save data. For
        // example, a boss hp of 5000 with 1200 bossDamaged gives maxHP 5000 and HP 3800. Power-up
        // and transform are both turned off.
        if (SingletonMono<GameManager>.I.gameMode == GameMode.BOSS)
        {
            canPowerUp = false;
            canTransform = false;
            ConfigBossRecord bossConfigData =
                ConfigDataManager.configBoss.GetRecord(SingletonMono<DataManager>.I.saveData.bossData.bossID);
            maxHP = bossConfigData.hp;
            HP = bossConfigData.hp - SingletonMono<DataManager>.I.saveData.bossData.bossDamaged;
        }
        else if (SingletonMono<GameManager>.I.gameMode == GameMode.CHALLENGES)
        {
            // Challenges allow a power-up but never a transform, and start at full HP.
            canPowerUp = true;
            canTransform = false;
            maxHP = playerPowerData.max_hp;
            HP = maxHP;
        }
        else
        {
            canPowerUp = true;
            // A transform is offered only if this form names a next form (transformLevel above 0).
            canTransform = levelPowerInfo.transformLevel > 0;
            maxHP = playerPowerData.max_hp;
            HP = maxHP;
        }

        def = playerPowerData.def;
        damage_base = playerPowerData.damage;
        _moveSpeed = new Vector2(playerPowerData.speed_x, playerPowerData.speed_y);
        // Reloads every state's config and the hit effects, so the states read the values just
        // set.
        LoadStateData();
    }

    public void TransformPower()
    {
        // Re-enables power-up, which PowerUpLevel turned off, so the new form can power up again.
        canPowerUp = true;
        outlineEffect.DisableOutline();
        // transformLevel is used as the warrior id of the next form.
        ConfigWarriorRecord nextWarrior = ConfigDataManager.configWarrior.GetWarriorById(levelPowerInfo.transformLevel);

        hub.SetAvatar(nextWarrior.GetFullAvatar());
        // From here on, every read of levelPowerInfo (states, sounds, effects) sees the new form.
        levelPowerInfo = SingletonMono<InGameManager>.I.LoadCharacterInfo(nextWarrior.config_asset);
        // Transforms chain as long as each new form has a transformLevel above 0.
        canTransform = levelPowerInfo.transformLevel > 0;
        ChangeAnimationController(levelPowerInfo.animatorController);

        ConfigWarriorPowerRecord playerPowerData = ConfigDataManager.configWarriorPower.GetRecord(
            levelPowerInfo.powerLv);

        // maxKI changes but KI stays where it was.
        maxKI = playerPowerData.max_ki;
        int _lastMaxHp = maxHP;
        maxHP = playerPowerData.max_hp;
        // HP shifts by the change in maximum. For example, HP 400 with an old maxHP of 1000 and a
        // new one of 1500 gives HP 900.
        HP = HP + maxHP - _lastMaxHp;

        def = playerPowerData.def;
        damage_base = playerPowerData.damage;
        // State configs and sounds are reloaded for the new form, so the next attack uses its
        // data.
        LoadStateData();
        audioHandle.LoadAudio(levelPowerInfo.soundData);
    }

    public void PowerUpLevel()
    {
        // Allowed once; only TransformPower sets canPowerUp back to true.
        canPowerUp = false;
        outlineEffect.SetOutlineColor(levelPowerInfo.outlineColor);
        // Reads the record one level above levelPowerInfo.powerLv and leaves levelPowerInfo itself
        // unchanged.
        int nextPowerLv = levelPowerInfo.powerLv + 1;
        ConfigWarriorPowerRecord playerPowerData = ConfigDataManager.configWarriorPower.GetRecord(
            nextPowerLv);

        maxKI = playerPowerData.max_ki;
        // Unlike a transform, a power-up resets KI to half of the new maximum.
        KI = maxKI / 2;

        int _lastMaxHp = maxHP;
        maxHP = playerPowerData.max_hp;
        // Same HP shift as in TransformPower: HP rises or falls by the difference between the new
        // and old maxHP.
        HP = HP + maxHP - _lastMaxHp;

        def = playerPowerData.def;
        damage_base = playerPowerData.damage;
        _moveSpeed = new Vector2(playerPowerData.speed_x, playerPowerData.speed_y);
    }

    private void ChangeAnimationController(string animatorController)
    {
        // The controller is loaded by name from the Resources folder under Animator/.
        string path = string.Format("Animator/{0}", animatorController);
        animator.runtimeAnimatorController = (RuntimeAnimatorController) Resources.Load(path);
    }

    protected override void _Update()
    {
        // ExcuseState runs before CheckNextState, so the exit checks see timers that have already
        // been advanced this frame.
        currentState.ExcuseState();
        currentState.CheckNextState();
        // Alert data that AlertBOT set is cleared only after this fighter's state has run, so it
        // lasts until the end of this update.
        botControl.ResetAlertData();
        base._Update();
    }

    public void ChangeQueueState()
    {
        // A dead fighter ignores every state change, both queued and direct.
        if (_isDead)
        {
            return;
        }

        // With nothing queued, queueState is NULL_STATE, whose slot holds a NullState, so the
        // fighter would switch into it.
        BasicState nextState = GetState(queueState);
        if (nextState != null)
        {
            currentState.ExitState();
            currentState = nextState;
            currentState.EnterState(queueParam);
            opponent.AlertBOT(queueState);
            // The queue is cleared only after a switch, so a queued state runs once.
            queueState = StateID.NULL_STATE;
            queueParam = null;
        }
    }

    public void ChangeState(StateID changeState, StateParam param = null)
    {
        if (_isDead)
        {
            return;
        }

        // An unfilled slot returns null, and the request is ignored while the current state keeps
        // running. Asking for the current state again exits it and enters it anew.
        BasicState nextState = GetState(changeState);
        if (nextState != null)
        {
            currentState.ExitState();
            currentState = nextState;
            currentState.EnterState(param);
            // Lets the opponent's bot react to the state this fighter just entered.
            opponent.AlertBOT(changeState);
        }
    }

    void ClearQueueState()
    {
        queueState = StateID.NULL_STATE;
        queueParam = null;
    }

    public BasicState GetState(StateID stateId)
    {
        return allState[(int) stateId];
    }

    public bool CanEnterState(StateID stateId)
    {
        // The stateId must have a state in allState; an unfilled slot gives null and this call
        // throws.
        return allState[(int) stateId].CanEnterState();
    }

    public void UpdateFacingEnemy()
    {
        Vector3 direction;
        // Faces the opponent by its x position, mirroring the body through its x scale.
        if (opponent.cacheTrans.position.x > cacheTrans.position.x)
        {
            isFacingRight = true;
            bodyTrans.localScale = new Vector3(1, 1, 1);
            if (moveHandler.IsGrounded)
            {
                // On the ground the body is kept level, and the x scale alone turns it to face
                // left or right.
                direction = Vector3.right;
            }
            else
            {
                // In the air the body tilts along the line to the opponent.
                direction = opponent.cacheTrans.position - cacheTrans.position;
                direction.Normalize();
            }
        }
        else
        {
            isFacingRight = false;
            bodyTrans.localScale = new Vector3(-1, 1, 1);
            if (moveHandler.IsGrounded)
            {
                direction = Vector3.right;
            }
            else
            {
                // The direction is reversed because the body's x scale is -1. For example, with
                // the opponent at (-3, 4) relative to this fighter, right becomes (0.6, -0.8), and
                // the mirrored body points along (-0.6, 0.8), toward the opponent.
                direction = cacheTrans.position - opponent.cacheTrans.position;
                direction.Normalize();
            }
        }

        bodyTrans.right = direction;
    }

    /// <summary>
    /// Like UpdateFacingEnemy, but it always tilts toward the opponent, even on the ground, and it
    /// leaves isFacingRight unchanged.
    /// </summary>
    public void ForceFacingEnemy()
    {
        Vector3 direction;
        if (opponent.cacheTrans.position.x > cacheTrans.position.x)
        {
            bodyTrans.localScale = new Vector3(1, 1, 1);
            direction = opponent.cacheTrans.position - cacheTrans.position;
        }
        else
        {
            bodyTrans.localScale = new Vector3(-1, 1, 1);
            direction = cacheTrans.position - opponent.cacheTrans.position;
        }

        direction.Normalize();
        bodyTrans.right = direction;
    }

    public void StopFacingEnemy()
    {
        // Levels the body again; the x scale, and with it the facing side, is left as it was.
        bodyTrans.right = Vector3.right;
    }

    public void RecoveryKI()
    {
        // Adds the form's kiHitRecover with no clamp here.
        KI += levelPowerInfo.kiHitRecover;
    }

    public Vector3 CalculatorSpawnPosition(Vector3 offset)
    {
        // The offset is applied in the flipped body's space. For example, an offset of (2, 1, 0)
        // while facing left gives a point 2 units to the left and 1 unit up, with no body tilt.
        tmpTrans.localPosition = offset;
        return tmpTrans.position;
    }

    public Vector3 GetAtkDirection()
    {
        // On the ground the attack is horizontal, on the side isFacingRight records; in the air it
        // aims straight at the opponent as a unit vector.
        if (moveHandler.IsGrounded)
        {
            if (isFacingRight)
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
            return (opponent.cacheTrans.position - cacheTrans.position).normalized;
        }
    }

    public Vector3 GetSkillDirection()
    {
        return (opponent.cacheTrans.position - cacheTrans.position).normalized;
    }

    public Vector3 GetOpDirection()
    {
        return (opponent.cacheTrans.position - cacheTrans.position).normalized;
    }

    public float GetOpHight()
    {
        // Positive when the opponent is higher than this fighter.
        return opponent.cacheTrans.position.y - cacheTrans.position.y;
    }

    #region Character Get/Give Hit

    public override void HitOpponent(Vector3 position)
    {
        // While this fighter is in push-move, a hit against an opponent in any combo step is
        // dropped completely: no effects, no state update and no OnGetHit.
        if (currentStateID == StateID.PUSH_MOVE_STATE)
        {
            if (opponent.currentStateID == StateID.ATTACK_COMBO_0_STATE ||
                opponent.currentStateID == StateID.ATTACK_COMBO_1_STATE ||
                opponent.currentStateID == StateID.ATTACK_COMBO_2_STATE ||
                opponent.currentStateID == StateID.ATTACK_COMBO_3_STATE)
            {
                return;
            }
        }

        HitData hitData = GetHitData(currentHitDataIndex);
        // A counterable hit into a ready counter does nothing on this side; the opponent's
        // OnGetHit answers with its counter.
        if (opponent.canCounterAtk && opponent.currentStateID == StateID.COUNTER_STATE && hitData.canCounter)
        {
            /*Counter fail*/
        }
        else if (opponent.currentStateID == StateID.BLOCK_STATE && hitData.canBreakBlock == false)
        {
            // A blocked hit tells the current attack state it hit a block (isHitBlock). Only the
            // first combo step shows the block effect and plays the sound.
            AtkStateParam _atkParam = new AtkStateParam(false, true);
            currentState.RefreshState(_atkParam);
            if (currentStateID == StateID.ATTACK_COMBO_0_STATE)
            {
                effectSpam.SpawnBlockFX(position);
                audioHandle.PlaySound(SoundIndex.HIT_3);
            }
        }
        else
        {
            if (hitData.hitFx != null)
            {
                Transform hitFX = effectSpam.SpawnPrefab(hitData.hitFx);
                // The hit effect is placed 10 units past the contact point, toward the opponent.
                hitFX.position = position + GetOpDirection() * 10;
            }

            audioHandle.PlaySound(hitData.hitSound);
            if (currentStateID == StateID.ATTACK_COMBO_0_STATE
                || currentStateID == StateID.ATTACK_COMBO_1_STATE
                || currentStateID == StateID.ATTACK_COMBO_2_STATE
                || currentStateID == StateID.ATTACK_COMBO_3_STATE
                || currentStateID == StateID.DASH_ATTACK_STATE)
            {
                // Tells a combo or dash attack that it connected (isHitOP), which stops its lunge
                // and, in combo states, unlocks chaining.
                AtkStateParam _atkParam = new AtkStateParam(true, false);
                currentState.RefreshState(_atkParam);
            }
        }

        if (currentHitDataIndex == HitDataIndexName.STRONG_ATK_MOVE)
        {
            // The strong attack gets a refresh with no parameter whatever the outcome above.
            currentState.RefreshState(null);
        }

        // The opponent always receives the hit, whether blocked, countered or clean, and decides
        // the result itself.
        opponent.OnGetHit(hitData, position, GetOpDirection());
    }

    private void OnGetDame(HitDamageType damageType)
    {
        if (_trainingMode)
        {
            return;
        }

        // The damage type's integer value is a multiplier of the attacker's base damage: base 40
        // with type 3 gives 120.
        int dameGot = (int) (opponent.damage_base * (int) damageType);
        // HP is not clamped here.
        HP -= dameGot;
    }

    public override void OnWin()
    {
        ChangeState(StateID.WIN_STATE);
    }

    public override void OnDead()
    {
        // Guards against running the end-of-battle steps twice.
        if (_isDead)
        {
            return;
        }

        opponent.OnWin();
        // BattleEnd and ActEndFight are both passed true when this fighter dies.
        SingletonMono<InGameManager>.I.BattleEnd(true);
        SingletonMono<InGameGUI>.I.ActEndFight(true);
        // The dead state is entered before base.OnDead, because ChangeState does nothing once
        // _isDead is true.
        ChangeState(StateID.DEAD_STATE);
        base.OnDead();
    }

    public override void OnGetHit(HitData hitData, Vector3 hitPosition, Vector3 atkDirection)
    {
        // Sends the hit to a handler by its type. Other hit types change neither state nor HP but
        // can still shake the camera.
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

        // Any hit animation other than NONE shakes the camera.
        if (hitData.hitAnimation != HitAnimation.NONE)
        {
            SingletonMono<InGameManager>.I.camControl.ShakeShort();
        }
    }

    private void OnGetNormalHit(HitSatetParam hitParam, Vector3 position)
    {
        if (currentState.ID == StateID.BLOCK_STATE)
        {
            // A hit on a block does no damage; the block state is only refreshed.
            currentState.RefreshState(null);
        }
        else if (canCounterAtk && currentState.ID == StateID.COUNTER_STATE && hitParam.hitData.canCounter)
        {
            HitData counterData = GetHitData(HitDataIndexName.COUNTER);
            opponent.OnGetHit(counterData, Vector3.zero, GetOpDirection());
            currentState.RefreshState(null);
            if (counterData.hitFx != null)
            {
                Transform hitFX = effectSpam.SpawnPrefab(counterData.hitFx);
                // The counter effect is placed one unit from the hit position, toward the
                // opponent.
                hitFX.position = position + GetOpDirection();
            }
        }
        else if (currentState.ID == StateID.HIT_NORMAL_STATE)
        {
            // A hit during hit-stun takes off HP and refreshes the current hit state instead of
            // entering it again.
            OnGetDame(hitParam.hitData.damageType);
            currentState.RefreshState(hitParam);
        }
        else
        {
            // Damage is applied before the state change, so a dead fighter's ChangeState guard
            // still lets this hit's HP loss through.
            OnGetDame(hitParam.hitData.damageType);
            ChangeState(StateID.HIT_NORMAL_STATE, hitParam);
        }
    }

    private void OnGetHardHit(HitSatetParam hitParam, Vector3 position)
    {
        if (currentState.ID == StateID.BLOCK_STATE)
        {
            // Same block and counter rules as for a normal hit, but the counter spawns no effect.
            currentState.RefreshState(null);
        }
        else if (canCounterAtk && currentState.ID == StateID.COUNTER_STATE && hitParam.hitData.canCounter)
        {
            HitData counterData = GetHitData(HitDataIndexName.COUNTER);
            opponent.OnGetHit(counterData, Vector3.zero, GetOpDirection());
            currentState.RefreshState(null);
        }
        else if (currentState.ID == StateID.HIT_HARD_STATE)
        {
            OnGetDame(hitParam.hitData.damageType);
            currentState.RefreshState(hitParam);
        }
        else
        {
            OnGetDame(hitParam.hitData.damageType);
            ChangeState(StateID.HIT_HARD_STATE, hitParam);
        }
    }

    private void OnGetBrokenHit(HitSatetParam hitParam, Vector3 position)
    {
        // Broken hits skip both block and counter: they always do damage and use the normal hit
        // state.
        if (currentState.ID == StateID.HIT_NORMAL_STATE)
        {
            OnGetDame(hitParam.hitData.damageType);
            currentState.RefreshState(hitParam);
        }
        else
        {
            OnGetDame(hitParam.hitData.damageType);
            ChangeState(StateID.HIT_NORMAL_STATE, hitParam);
        }
    }

    #endregion


    public override void AlertBOT(StateID stateID)
    {
        // Called by the opponent's ChangeState and ChangeQueueState whenever it enters a new
        // state.
        botControl.Alert(stateID);
    }

    #region Pause And Resume Game State

    protected override void OnPauseGame(bool isPause)
    {
        if (isPause)
        {
            // An animator speed of 0 freezes the animation; the looping ki-charge sound is paused
            // and later resumed with it.
            animator.speed = 0;
            audioHandle.PauseSound(SoundIndex.KI_CHARGE_LOOP);
        }
        else
        {
            animator.speed = 1;
            audioHandle.ResumeSound(SoundIndex.KI_CHARGE_LOOP);
        }

        base.OnPauseGame(isPause);
    }

    #endregion
}
