/*
 * Reads the map, player and npc ids that GameManager.OnPlay set, then links the two fighters to
 * each other before InitFighter so that each has its opponent and a mask of the other's hitbox
 * layer. Start waits two seconds in total before both fighters get OnStartFight. BattleEnd writes
 * GameManager.isWin and, in BOSS mode, the save. ChangeScene sets loadDirection, which
 * GameManager.OnSceneLoaded checks when the menu scene loads.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The fight: it builds the map and both fighters from GameManager's ids, starts the fight after
/// READY and FIGHT, records the result, and leaves for the menu.
/// </summary>
public class InGameManager : SingletonMono<InGameManager>
{
    public CameraControl camControl;
    public Vector3 playerStartPosition = new Vector3(-150, 0, 0);
    public Vector3 npcStartPosition = new Vector3(150, 0, 0);

    [HideInInspector] public PlayerControl player;
    [HideInInspector] public NpcControl npc;

    IEnumerator Start()
    {
        GameManager game = SingletonMono<GameManager>.I;
        // GameManager survives scene loads, so the result of an earlier fight is cleared until
        // BattleEnd sets it.
        game.isWin = false;
        ConfigBattleMapRecord map = ConfigDataManager.configBattleMap.GetRecord(game.map_id);
        Instantiate(Resources.Load<GameObject>("Map/" + map.prefab));

        ConfigWarriorRecord playerRecord = ConfigDataManager.configWarrior.GetWarriorById(game.player_id);
        ConfigWarriorRecord npcRecord = ConfigDataManager.configWarrior.GetWarriorById(game.npc_id);
        player = Instantiate(Resources.Load<PlayerControl>("Fighter/Player"));
        npc = Instantiate(Resources.Load<NpcControl>("Fighter/Npc"));
        player.transform.position = playerStartPosition;
        npc.transform.position = npcStartPosition;
        // MoveATK reads opponent's transform, so both links must exist before either fighter
        // moves.
        player.opponent = npc;
        npc.opponent = player;
        // opMask is a one-bit layer mask: an opponent hitbox on layer 9 gives 1 << 9 = 512.
        player.opMask = 1 << npc.GetComponentInChildren<HitboxArea>().gameObject.layer;
        npc.opMask = 1 << player.GetComponentInChildren<HitboxArea>().gameObject.layer;
        // config_asset names a CharacterInfo asset under the Resources folder CharacterInfo.
        player.InitFighter(LoadCharacterInfo(playerRecord.config_asset));
        npc.InitFighter(LoadCharacterInfo(npcRecord.config_asset));

        InGameGUI gui = SingletonMono<InGameGUI>.I;
        gui.p1Hub.SetAvatar(playerRecord.GetFullAvatar());
        gui.p2Hub.SetAvatar(npcRecord.GetFullAvatar());
        // All HUD parts are hidden first, and then only the pause button is shown again.
        gui.HideAll();
        gui.pauseBtn.SetActive(true);
        camControl.ShowAll();
        SingletonMono<GlobalGUI>.I.loadBattle.HideLoadBattle();
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.BATTLE);

        // READY comes 0.5 s after the setup, and FIGHT comes 1.5 s after that, so the fighters
        // start two seconds after this point.
        yield return new WaitForSeconds(0.5f);
        gui.ExcuteReadyFX();
        yield return new WaitForSeconds(1.5f);
        gui.ExcuteFightFX();
        player.OnStartFight();
        npc.OnStartFight();
    }

    public CharacterInfo LoadCharacterInfo(string configAsset)
    {
        return Resources.Load<CharacterInfo>("CharacterInfo/" + configAsset);
    }

    /// <summary>
    /// Records the result, keeps the damage dealt to a boss, and plays the win or lose effect.
    /// </summary>
    public void BattleEnd(bool isPlayerWin)
    {
        GameManager game = SingletonMono<GameManager>.I;
        game.isWin = isPlayerWin;
        if (game.gameMode == GameMode.BOSS)
        {
            BossData bossData = SingletonMono<DataManager>.I.saveData.bossData;
            ConfigBossRecord boss = ConfigDataManager.configBoss.GetRecord(bossData.bossID);
            // The saved value is the boss's table hp minus the npc's remaining HP. For example, hp
            // 5000 and 1200 left saves 3800.
            SingletonMono<DataManager>.I.SaveBossDamage(boss.hp - npc.HP);
            // This runs after the damage is saved, so LoadNewBoss compares the new value with hp
            // and moves to the next boss once the value is at or above hp.
            SingletonMono<DataManager>.I.LoadNewBoss();
        }
        if (isPlayerWin)
        {
            SingletonMono<InGameGUI>.I.ExcuteWinFX();
        }
        else
        {
            SingletonMono<InGameGUI>.I.ExcuteLoseFX();
        }
    }

    /// <summary>
    /// Pauses or resumes every pausable object of the fight but one.
    /// </summary>
    public void PauseGame(bool isPause, BaseObject except = null)
    {
        // Every call searches the scene for BaseObjects, and SendMessage reaches OnPauseGame on
        // each object that passes the filter.
        foreach (BaseObject obj in FindObjectsOfType<BaseObject>())
        {
            if (obj != except && obj.canBePause)
            {
                obj.SendMessage("OnPauseGame", isPause);
            }
        }
    }

    /// <summary>
    /// Leaves the fight for the menu scene.
    /// </summary>
    public void ChangeScene()
    {
        // This must be set before the scene changes, because OnSceneLoaded acts only on
        // INGAME_TO_MENU.
        SingletonMono<GameManager>.I.loadDirection = GameLoadDirection.INGAME_TO_MENU;
        SingletonMono<GlobalGUI>.I.loadMainMenu.ShowBackground(SceneIndex.EmptyScene);
    }
}
