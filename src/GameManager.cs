using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start of the game. It lives through scene changes: on its first start it loads the tables,
/// the save, the dialogs, the tournament and the main view group and shows the menu; it carries the
/// choices of the menus into the fight and back.
/// </summary>
public class GameManager : SingletonMono<GameManager>
{
    [HideInInspector] public int showUnlockWarrior;
    [HideInInspector] public ViewIndex queuViewIndex = ViewIndex.MenuView;
    [HideInInspector] public ViewIndex defaultViewIndex = ViewIndex.MenuView;
    [HideInInspector] public GAME_DIFFICULT gameDiff = GAME_DIFFICULT.NORMAL;
    [HideInInspector] public GameMode gameMode = GameMode.VERSUS;
    [HideInInspector] public bool isWin;
    [HideInInspector] public GameLoadDirection loadDirection;
    [HideInInspector] public int map_id;
    [HideInInspector] public int player_id;
    [HideInInspector] public int npc_id;
    [HideInInspector] public bool isUsedBoostItem;

    protected override void Awake()
    {
        base.Awake();
        if (I == this)
        {
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
    }

    IEnumerator Start()
    {
        yield return StartCoroutine(SingletonMono<ConfigDataManager>.I.DoInitalize());
        yield return StartCoroutine(SingletonMono<DataManager>.I.DoInitalize());
        yield return StartCoroutine(SingletonMono<DialogManager>.I.DoInitalize());
        yield return StartCoroutine(SingletonMono<TournamentManager>.I.DoInitalize());
        yield return StartCoroutine(SingletonMono<ViewManager>.I.DoSwitchViewGroup(ViewGroupIndex.MainViewGroup));
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.MENU);
        ViewManager.SwitchView(ViewIndex.MenuView);
    }

    /// <summary>
    /// Back in the menu scene from a fight: shows the view ClearToMenu chose and lifts the overlay.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == SceneIndex.MainScene && loadDirection == GameLoadDirection.INGAME_TO_MENU)
        {
            SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.MENU);
            ViewManager.SwitchView(defaultViewIndex);
            SingletonMono<GlobalGUI>.I.loadMainMenu.HideBackground();
        }
    }

    public void ClearToMenu(ViewIndex viewIndex)
    {
        defaultViewIndex = viewIndex;
    }

    /// <summary>
    /// Takes the fighters and the map for the mode and enters the battle.
    /// </summary>
    public void OnPlay()
    {
        if (gameMode == GameMode.TOURNAMENT)
        {
            player_id = SingletonMono<TournamentManager>.I.GetPlayerWarriorID();
            npc_id = SingletonMono<TournamentManager>.I.GetEnemyWarriorID();
            var maps = ConfigDataManager.configBattleMap.records;
            map_id = maps[Random.Range(0, maps.Count)].id;
        }
        else if (gameMode == GameMode.CHALLENGES)
        {
            ConfigChallengesRecord challenge = ConfigDataManager.configChallenges.GetRecord(SingletonMono<DataManager>.I.saveData.challengesID);
            player_id = challenge.player_id;
            npc_id = challenge.enemy_id;
            map_id = challenge.map_id;
        }
        else if (gameMode == GameMode.BOSS)
        {
            // power_id names the warrior the player meets the boss with.
            ConfigBossRecord boss = ConfigDataManager.configBoss.GetRecord(SingletonMono<DataManager>.I.saveData.bossData.bossID);
            npc_id = boss.boss_id;
            player_id = boss.power_id;
            map_id = boss.map_id;
        }
        SingletonMono<GlobalGUI>.I.loadBattle.EnterBattle(() => loadDirection = GameLoadDirection.MENU_TO_INGAME);
    }
}
