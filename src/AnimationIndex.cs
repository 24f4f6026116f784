/*
 * Turns the animator state names into the integer ids that BaseCharacter.PlayAnimation hands to
 * Animator.Play, which restarts that state from its start on layer 0. The hashes are computed
 * once, when the class is first used, so playing a state never hashes a string again.
 */
using UnityEngine;

/// <summary>
/// Hashes of the animator states the fighter states play; each is named like the field in lower case.
/// </summary>
public static class AnimationIndex
{
    /// <summary>
    /// Animator.StringToHash hashes the bare name, so each string must equal a state name in the
    /// fighter's animator controller exactly, case included; a renamed state leaves its hash
    /// matching no state.
    /// </summary>
    public static readonly int IDLE = Animator.StringToHash("idle");
    public static readonly int MOVE_FORWARD = Animator.StringToHash("move_forward");
    public static readonly int MOVE_BACK = Animator.StringToHash("move_back");
    public static readonly int MOVE_UP = Animator.StringToHash("move_up");
    public static readonly int MOVE_DOWN = Animator.StringToHash("move_down");
    public static readonly int MOVE_PUSH = Animator.StringToHash("move_push");
    public static readonly int BLOCK = Animator.StringToHash("block");
    public static readonly int CHARGE = Animator.StringToHash("charge");
    public static readonly int COUNTER_PREPARE = Animator.StringToHash("counter_prepare");
    public static readonly int COUNTER = Animator.StringToHash("counter");
    public static readonly int DASH = Animator.StringToHash("dash");
    public static readonly int DASH_END = Animator.StringToHash("dash_end");
    /// <summary>
    /// Dash attacks have one hash per direction; the caller picks the hash, since nothing here maps
    /// a direction to a state.
    /// </summary>
    public static readonly int DASH_ATK_FORWARD = Animator.StringToHash("dash_atk_forward");
    public static readonly int DASH_ATK_BACK = Animator.StringToHash("dash_atk_back");
    public static readonly int DASH_ATK_UP = Animator.StringToHash("dash_atk_up");
    public static readonly int DASH_ATK_DOWN = Animator.StringToHash("dash_atk_down");
    /// <summary>
    /// The combo steps are four separate states, so each step is played by its own hash rather than
    /// by one state driven by a parameter.
    /// </summary>
    public static readonly int ATK_COMBO_0 = Animator.StringToHash("atk_combo_0");
    public static readonly int ATK_COMBO_1 = Animator.StringToHash("atk_combo_1");
    public static readonly int ATK_COMBO_2 = Animator.StringToHash("atk_combo_2");
    public static readonly int ATK_COMBO_3 = Animator.StringToHash("atk_combo_3");
    public static readonly int SUPER_ATK = Animator.StringToHash("super_atk");
    public static readonly int NORMAL_SKILL_0 = Animator.StringToHash("normal_skill_0");
    public static readonly int NORMAL_SKILL_1 = Animator.StringToHash("normal_skill_1");
    public static readonly int ULTIMATE_SKILL_CHARGE = Animator.StringToHash("ultimate_skill_charge");
    public static readonly int ULTIMATE_SKILL = Animator.StringToHash("ultimate_skill");
    public static readonly int SPECIAL_SKILL_CHARGE = Animator.StringToHash("special_skill_charge");
    public static readonly int SPECIAL_SKILL = Animator.StringToHash("special_skill");
    public static readonly int TRANSFORM_PREPARE = Animator.StringToHash("transform_prepare");
    public static readonly int TRANSFORM = Animator.StringToHash("transform");
    /// <summary>
    /// Two hashes for the normal hit reaction sit beside one for the hard hit; which of them plays
    /// is left to the caller.
    /// </summary>
    public static readonly int HIT_NORMAL_0 = Animator.StringToHash("hit_normal_0");
    public static readonly int HIT_NORMAL_1 = Animator.StringToHash("hit_normal_1");
    public static readonly int HIT_HARD = Animator.StringToHash("hit_hard");
    public static readonly int FALL = Animator.StringToHash("fall");
    public static readonly int DEAD = Animator.StringToHash("dead");
    public static readonly int WIN = Animator.StringToHash("win");
}
