using UnityEngine;

/// <summary>
/// What the player's fighter and the bot's fighter share: components, stats, the state machine's
/// data, and the animation-event receiver that deals melee hits.
/// </summary>
public abstract class BaseCharacter : BaseObject
{
    [HideInInspector] public TEAM team;
    /// <summary>
    /// Layers of the opponent's hitbox, which this fighter's attacks and skills look for.
    /// </summary>
    [HideInInspector] public LayerMask opMask;
    [HideInInspector] public BaseCharacter opponent;
    /// <summary>
    /// The box of this fighter's melee attacks, a child of BODY so that it turns with the facing.
    /// </summary>
    public BoxCollider2D atkBox;

    [HideInInspector] public Transform cacheTrans;
    [HideInInspector] public Transform bodyTrans;
    [HideInInspector] public Transform tmpTrans;
    [HideInInspector] public FighterEffectSpam effectSpam;
    [HideInInspector] public AudioHandle audioHandle;
    [HideInInspector] public GhostEffect ghostEffect;
    [HideInInspector] public CharacterOutline outlineEffect;
    [HideInInspector] public Animator animator;
    [HideInInspector] public FighterMoveController2D moveHandler;
    [HideInInspector] public Hub hub;
    [HideInInspector] public CharacterInfo levelPowerInfo;

    [HideInInspector] public BasicState[] allState;
    [HideInInspector] public BasicState currentState;
    [HideInInspector] public StateID queueState;
    [HideInInspector] public StateParam queueParam;
    [HideInInspector] public HitDataIndexName currentHitDataIndex;

    [HideInInspector] public bool canPowerUp;
    [HideInInspector] public bool canTransform;
    [HideInInspector] public bool canCounterAtk;
    [HideInInspector] public bool canBeDashAtk;
    [HideInInspector] public bool isFacingRight;

    [HideInInspector] public float def;
    [HideInInspector] public float damage_base;
    [HideInInspector] public int maxKI;
    [HideInInspector] public XorInt maxHP;
    protected Vector2 _moveSpeed;
    protected bool _trainingMode;
    protected bool _isDead;

    private float _ki;
    private XorInt _hp;

    public StateID currentStateID { get { return currentState.ID; } }

    public Vector2 MoveSpeed { get { return _moveSpeed; } }

    public bool IsDead { get { return _isDead; } }

    public bool IsMaxKi { get { return _ki >= maxKI; } }

    /// <summary>
    /// Kept within 0 and maxKI, and shown on the hub in percent.
    /// </summary>
    public float KI
    {
        get { return _ki; }
        set
        {
            _ki = Mathf.Clamp(value, 0f, maxKI);
            hub.SetKi(maxKI > 0 ? _ki * 100f / maxKI : 0f);
        }
    }

    /// <summary>
    /// Never below 0 and shown on the hub; reaching 0 kills the fighter.
    /// </summary>
    public XorInt HP
    {
        get { return _hp; }
        set
        {
            _hp = Mathf.Max(0, value);
            hub.SetHp(_hp, maxHP);
            if (_hp <= 0 && !_isDead)
            {
                OnDead();
            }
        }
    }

    public abstract void InitFighter(CharacterInfo _lvPowerInfo);

    public abstract void OnStartFight();

    public abstract void HitOpponent(Vector3 position);

    public abstract void OnGetHit(HitData hitData, Vector3 hitPosition, Vector3 atkDirection);

    public abstract void OnWin();

    public virtual void OnDead()
    {
        _isDead = true;
    }

    /// <summary>
    /// Tells this fighter's bot what state the opponent entered; a player has no bot.
    /// </summary>
    public virtual void AlertBOT(StateID stateID)
    {
    }

    public HitData GetHitData(HitDataIndexName index)
    {
        return System.Array.Find(levelPowerInfo.hitDataList, h => h.index == index);
    }

    public void PlayAnimation(int animationIndex)
    {
        animator.Play(animationIndex, 0, 0f);
    }

    public void PlaySound(SoundIndex soundIndex)
    {
        audioHandle.PlaySound(soundIndex);
    }

    /// <summary>
    /// Pauses or resumes every other pausable object of the fight, while this one acts alone.
    /// </summary>
    public void PauseGame(bool isPause)
    {
        SingletonMono<InGameManager>.I.PauseGame(isPause, this);
    }

    /// <summary>
    /// Animation event of the attack animations: the hit named by hitIndex lands when the attack box
    /// meets the opponent's hitbox.
    /// </summary>
    void OnAttackHit(int hitIndex)
    {
        currentHitDataIndex = (HitDataIndexName)hitIndex;
        Vector2 center = atkBox.transform.TransformPoint(atkBox.offset);
        RaycastHit2D[] hits = Physics2D.BoxCastAll(center, atkBox.size, atkBox.transform.eulerAngles.z, Vector2.zero, 0, opMask);
        foreach (RaycastHit2D hit in hits)
        {
            HitboxArea area = hit.collider.GetComponent<HitboxArea>();
            if (area != null && area.parent == opponent)
            {
                HitOpponent(hit.point);
                return;
            }
        }
    }
}
