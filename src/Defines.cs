/*
 * Declares the shared enums and one localization interface used across the game: dialog and view
 * indexes with their groups, sound and music indexes, movement directions, fighter state IDs,
 * teams, AI tasks, hit, push and damage kinds, camera type, difficulty, locale, scene-load
 * direction and game mode. Most members carry explicit numbers with gaps between them. A reorder
 * therefore leaves those values unchanged, while members without a number take theirs from their
 * position.
 */
using UnityEngine;

public enum DialogGroupIndex
{
    MainDialogGroup = 0,
    InGameDialogGroup = 1
}

/// <summary>
/// The values skip 1, 3 and 5, so code that casts an int to this type cannot assume every number in
/// range names a member.
/// </summary>
public enum DialogIndex
{
    NONE = -1,
    PauseDialog = 0,
    MessageDialog = 2,
    DailyLoginDialog = 4,
    YesNoDialog = 6,
    CreditDialog = 7,
    UnlockWarriorDialog = 8,
    FreeMoneyDialog = 9,
}

public enum ViewGroupIndex
{
    MainViewGroup = 0,
    InGameViewGroup = 1,
}

public enum ViewIndex
{
    NONE = -1,

    // main group
    EmptyView = 0,
    MenuView = 1,
    ArcadeView = 2,
    VersusView = 3,
    PrepareFightView = 4,
    UnlockFighterView = 5,
    SettingView = 6,
    PauseView = 8,
    HelpView = 9,
    SelectModeView = 10,
    ShopView = 11,
    RewardView = 12,
    IAPShopView = 13,
    TutorialView = 14,
    ChallengesView = 15,
    BossView = 16,
    TournamentView = 17,
}

public enum SoundGroupIndex
{
    MenuSoundGroup = 0,
    InGameSoundGroup = 1,
    InGameMusicGroup = 2,
}

public enum MusicIndex
{
    None = -1,
    MENU = 0,
    BATTLE = 4,
}

public enum MenuSoundIndex
{
    None = -1,
    BACK = 0,
    CLICK = 4,
    CHOOSE = 5,
    FIGHT = 6,
}

/// <summary>
/// None is 0 here, unlike the -1 used by MusicIndex and MenuSoundIndex, and 13 is unused.
/// </summary>
public enum SoundIndex
{
    None = 0,
    // effect
    TELEPORT = 1,
    KI_CHARGE_START = 2,
    KI_CHARGE_LOOP = 3,
    JUMP = 4,
    ATK_1 = 5,
    ATK_2 = 6,
    ATK_3 = 7,
    HIT_1 = 8,
    HIT_2 = 9,
    HIT_3 = 10,
    HIT_4 = 11,
    HIT_5 = 12,
    ULTIMATE_SKILL_CHARGE = 14,
    ULTIMATE_SKILL_ACTIVE = 15,
    TRANSFORM = 16,
    COUNTER = 17,
    GROUND_SMASH = 18,
    SPECIAL_SKILL_ACTIVE = 19,
    SPECIAL_SKILL_EXPLOSION = 20,
    DRAGON_PUNCH = 21,
}

public enum Direction
{
	NONE = -1,
	
	LEFT = 0,
	RIGHT = 1,
	UP = 2,
	DOWN = 3,
	
	LEFT_UP = 4,
	LEFT_DOWN = 5,
	RIGHT_UP = 6,
	RIGHT_DOWN = 7,
}

/// <summary>
/// Values 24 to 29 are unnamed, and MAX = 30 is a member of its own rather than a count of the
/// states.
/// </summary>
public enum StateID
{
	NULL_STATE = 0,
	IDLE_STATE = 1,
	MOVE_STATE = 2,
    PUSH_MOVE_STATE = 3,
    BLOCK_STATE = 4,
    COUNTER_STATE = 5,
    COUNTER_ACTIVE_STATE = 6,
    CHARGE_KI_STATE = 7,
    POWER_UP_STATE = 8,
    TRANSFORM_STATE = 9,

    DASH_STATE = 10,
    DASH_ATTACK_STATE = 11,
    ATTACK_COMBO_0_STATE = 12,
    ATTACK_COMBO_1_STATE = 13,
    ATTACK_COMBO_2_STATE = 14,
    ATTACK_COMBO_3_STATE = 15,
    ATTACK_STRONG_STATE = 16,
    NORMAL_KI_SKILL_STATE = 17,
    ULTIMATE_KI_SKILL_STATE = 18,
    SPECIAL_KI_SKILL_STATE = 19,
    
    HIT_NORMAL_STATE = 20,
    HIT_HARD_STATE = 21,

    WIN_STATE = 22,
    DEAD_STATE = 23,

    MAX = 30
}

/// <summary>
/// With no explicit values, BLUE is 0 and RED is 1.
/// </summary>
public enum TEAM
{
    BLUE,
    RED
}

/// <summary>
/// Only WantToAtk has a number, so the rest run on from 2 to 9; inserting a member in the middle
/// shifts every value after it.
/// </summary>
public enum TaskIndex
{
    None = 0,
    WantToAtk = 1,
    WantToStrongAtk,
    WantToCounter,
    WantToUltimateMove,
    WantToSpecialMove,
    WantToTransform,
    WantToPowerUp,
    WantToChargeEnergy,
    WantToNormalMove,
}

public enum HitAnimation
{
    NONE = 0,
    HIT_UP = 1,
    HIT_BACK = 2,
    HIT_HARD = 3,
}

public enum KI_MOVE_TYPE
{
    KI_BLAST = 0,
    KI_BEAM = 1,
    KI_BALL = 2,
}

public enum PushType
{
    NONE = 0,
    NORMAL_ATTACK = 1,
    STRONG_MOVE = 2,
    STRONG_ATTACK = 3,
    COUNTER_MOVE = 4,
    NORMAL_HIT = 5,
    HARD_HIT = 6,
    WEAK_HIT = 7,
    WEAK_ATTACK = 8,
}

public enum HitType
{
    NORMAL = 0,
    HARD = 1,
    BROKEN = 2
}

/// <summary>
/// Numbers do not follow the names' order: STRONG_ATK_WEAK_0 is 15 while STRONG_ATK_WEAK_1 is 7.
/// </summary>
public enum HitDataIndexName
{
    NONE = 0,
    ATK_COMBO_1 = 1,
    ATK_COMBO_2 = 2,
    ATK_COMBO_3 = 3,
    ATK_COMBO_4 = 4,
    NORMAL_MOVE   = 5,
    ULTIMATE_MOVE_0 = 6,
    STRONG_ATK_WEAK_1 = 7,
    STRONG_ATK_END = 8,
    STRONG_ATK_MOVE = 9,
    DASH_ATK = 10,
    COUNTER = 11,
    COUNTER_ATK = 12,
    ULTIMATE_MOVE_1 = 13,
    ULTIMATE_MOVE_LOSE = 14,
    STRONG_ATK_WEAK_0 = 15,
    SPECIAL_SKILL_NORMAL = 16,
    SPECIAL_SKILL_END = 17
}

/// <summary>
/// Each name matches its number, for example DAMAGE_X_6 = 6, and 5 and 7 to 9 are unused.
/// </summary>
public enum HitDamageType
{
    NONE = 0,
    DAMAGE_BASE = 1,
    DAMAGE_X_2 = 2,
    DAMAGE_X_3 = 3,
    DAMAGE_X_4 = 4,
    DAMAGE_X_6 = 6,
    DAMAGE_X10 = 10,
    DAMAGE_X12 = 12,
    DAMAGE_X20 = 20
}

public enum CAMARE_TYPE
{
    PERSPECTIVE = 0,
    ORTHOGRAPHIC
}

public enum GAME_DIFFICULT
{
    EASY = 0,
    NORMAL = 1,
    HARD = 2
}

public enum BNLocale
{
    EN = 0,
    VI = 1,
    CN = 2
}

public enum GameLoadDirection
{
    MENU_TO_INGAME = 0,
    INGAME_TO_MENU = 1,
    INGAME_TO_INGAME = 2
}

/// <summary>
/// One method returns the text for an id in a locale; what happens for an unknown id is left to the
/// implementer.
/// </summary>
public interface IBNLocalizationSource
{
    string GetString(string id, BNLocale locale);
}

/// <summary>
/// Values follow declaration order, from TOURNAMENT = 0 to BOSS = 4, so reordering changes any
/// stored number.
/// </summary>
public enum GameMode
{
    TOURNAMENT,
    VERSUS,
    CHALLENGES,
    TRANING,    
    BOSS
}
