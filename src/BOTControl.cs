using UnityEngine;

/// <summary>
/// The bot that drives the NPC fighter. Every think interval (shorter on harder difficulty) it picks
/// a task and a move direction from distance, KI and what the fighter may do; when the opponent
/// starts an attack near it, it may block or counter, more often on harder difficulty. The NPC
/// states read the task where the player's states read input.
/// </summary>
public class BOTControl : MonoBehaviour
{
    private static readonly float[] ThinkInterval = { 1.2f, 0.8f, 0.4f };
    private static readonly float[] ReactChance = { 0.2f, 0.5f, 0.8f };
    private const float NearDistance = 120f;
    private const float BlockTime = 0.6f;

    [HideInInspector] public TaskIndex task;
    [HideInInspector] public float moveX;
    [HideInInspector] public float moveY;

    private NpcControl _npc;
    private GAME_DIFFICULT _diff;
    private float _thinkTimer;
    private float _blockUntil;
    private bool _alertCounter;

    public bool blockHold { get { return Time.time < _blockUntil; } }

    /// <summary>
    /// True while the task needs KI charged first: charging itself, the strong attack, the ultimate
    /// and the power-up.
    /// </summary>
    public bool WantCharge
    {
        get
        {
            return (task == TaskIndex.WantToChargeEnergy && !_npc.IsMaxKi) || task == TaskIndex.WantToStrongAtk
                || task == TaskIndex.WantToUltimateMove || task == TaskIndex.WantToPowerUp;
        }
    }

    public void InitData(NpcControl npc)
    {
        _npc = npc;
        GameManager gm = SingletonMono<GameManager>.I;
        if (gm.gameMode == GameMode.CHALLENGES)
        {
            _diff = (GAME_DIFFICULT)ConfigDataManager.configChallenges.GetRecord(SingletonMono<DataManager>.I.saveData.challengesID).difficult;
        }
        else if (gm.gameMode == GameMode.BOSS)
        {
            _diff = (GAME_DIFFICULT)ConfigDataManager.configBoss.GetRecord(SingletonMono<DataManager>.I.saveData.bossData.bossID).difficult;
        }
        else
        {
            _diff = gm.gameDiff;
        }
        task = TaskIndex.None;
        _thinkTimer = ThinkInterval[(int)_diff];
    }

    public bool IsTask(TaskIndex taskIndex)
    {
        return task == taskIndex;
    }

    /// <summary>
    /// True once for the current task, which is then done.
    /// </summary>
    public bool TakeTask(TaskIndex taskIndex)
    {
        if (task != taskIndex)
        {
            return false;
        }
        task = TaskIndex.None;
        return true;
    }

    /// <summary>
    /// A counter answers an alert of this frame, or is the current task.
    /// </summary>
    public bool TakeCounter()
    {
        if (_alertCounter)
        {
            _alertCounter = false;
            return true;
        }
        return TakeTask(TaskIndex.WantToCounter);
    }

    /// <summary>
    /// The opponent entered stateID: an attack started near the bot may be blocked or countered,
    /// unless the bot is switched off.
    /// </summary>
    public void Alert(StateID stateID)
    {
        bool isAttack = stateID == StateID.ATTACK_COMBO_0_STATE || stateID == StateID.ATTACK_STRONG_STATE
            || stateID == StateID.PUSH_MOVE_STATE || stateID == StateID.DASH_ATTACK_STATE;
        if (!enabled || !isAttack || _npc.IsDead || Vector3.Distance(_npc.cacheTrans.position, _npc.opponent.cacheTrans.position) > NearDistance)
        {
            return;
        }
        if (Random.value < ReactChance[(int)_diff])
        {
            if (Random.value < 0.5f)
            {
                _blockUntil = Time.time + BlockTime;
            }
            else
            {
                _alertCounter = true;
            }
        }
    }

    /// <summary>
    /// Drops the counter of an alert the states did not act on in this frame.
    /// </summary>
    public void ResetAlertData()
    {
        _alertCounter = false;
    }

    void Update()
    {
        if (_npc == null || _npc.IsDead)
        {
            return;
        }
        _thinkTimer -= Time.deltaTime;
        if (_thinkTimer <= 0)
        {
            _thinkTimer = ThinkInterval[(int)_diff];
            Think();
        }
    }

    private void Think()
    {
        Vector3 toOpponent = _npc.opponent.cacheTrans.position - _npc.cacheTrans.position;
        bool isNear = toOpponent.magnitude < NearDistance;
        moveX = 0;
        moveY = 0;
        if (_npc.canTransform && _npc.CanEnterState(StateID.TRANSFORM_STATE) && Random.value < 0.5f)
        {
            task = TaskIndex.WantToTransform;
        }
        else if (_npc.IsMaxKi && _npc.canPowerUp)
        {
            task = TaskIndex.WantToPowerUp;
        }
        else if (_npc.CanEnterState(StateID.ULTIMATE_KI_SKILL_STATE) && Random.value < 0.3f)
        {
            task = TaskIndex.WantToUltimateMove;
        }
        else if (_npc.CanEnterState(StateID.SPECIAL_KI_SKILL_STATE) && Random.value < 0.3f)
        {
            task = TaskIndex.WantToSpecialMove;
        }
        else if (_npc.KI < _npc.maxKI * 0.3f && Random.value < 0.5f)
        {
            task = TaskIndex.WantToChargeEnergy;
        }
        else if (isNear)
        {
            task = Random.value < 0.25f ? TaskIndex.WantToStrongAtk : TaskIndex.WantToAtk;
        }
        else if (_npc.CanEnterState(StateID.DASH_ATTACK_STATE) && Random.value < 0.5f)
        {
            task = TaskIndex.WantToCounter;
        }
        else if (_npc.CanEnterState(StateID.NORMAL_KI_SKILL_STATE) && Random.value < 0.4f)
        {
            task = TaskIndex.WantToNormalMove;
        }
        else
        {
            task = TaskIndex.None;
            Vector3 direction = toOpponent.normalized;
            moveX = direction.x;
            moveY = direction.y;
        }
    }
}
