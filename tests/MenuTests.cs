// The menus, each test started from the host's MainScene and driven by the host's commands.
using System.Linq;
using Store;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartLoadsEverythingAndShowsTheMenu()
    {
        Game.StartNew();
        Assert.StartsWith("view: MenuView", Game.Screen());
        // A new save starts with warriors 1 to 8 unlocked out of 10 configured, and with no
        // tournament data.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, DataManager.I.saveData.unlockCharacter);
        Assert.Equal(10, ConfigDataManager.configWarrior.records.Count);
        Assert.Null(TournamentManager.I.tournamentData);
        // The credits dialog opens over the menu without a wait.
        Assert.Contains("dialog: CreditDialog", Game.Do("click MenuView.OnCredit", "screen"));
    }

    [Fact]
    public void MainMenuLeadsToModesSettingsShopAndPagesTheCredits()
    {
        Game.StartNew();
        Assert.Contains("view: SelectModeView", Game.Do("click MenuView.OnPlay", "wait 1", "screen"));
        Assert.Contains("view: MenuView", Game.Do("click SelectModeView.OnBack", "wait 1", "screen"));
        Assert.Contains("view: SettingView", Game.Do("click MenuView.OnSetting", "wait 1", "screen"));
        Assert.Contains("view: MenuView", Game.Do("click SettingView.OnBack", "wait 1", "screen"));
        Assert.Contains("view: ShopView", Game.Do("click MenuView.OnShop", "wait 1", "screen"));
        Game.Do("click ShopView.OnBack", "wait 1", "click MenuView.OnCredit");
        // While the credits dialog is open, the menu's buttons cannot be clicked.
        Assert.StartsWith("nothing to click", Game.Do("click MenuView.OnShop"));
        // The three pages wrap both ways: next from page 1 gives 2, two more give 3 and then 1,
        // and prev from 1 gives 3.
        Assert.Contains("CREDITS PAGE 2", Game.Do("click CreditDialog.OnNextPage", "screen"));
        Assert.Contains("CREDITS PAGE 1", Game.Do("click CreditDialog.OnNextPage", "click CreditDialog.OnNextPage", "screen"));
        Assert.Contains("CREDITS PAGE 3", Game.Do("click CreditDialog.OnPrevPage", "screen"));
        Assert.DoesNotContain("dialog:", Game.Do("click CreditDialog.OnClose", "screen"));
    }

    [Fact]
    public void ModeSelectShowsEachModeAndGoesToItsScreen()
    {
        Game.StartNew();
        Game.Do("click MenuView.OnPlay", "wait 1");
        string tournament = Game.Do("click SelectModeView.OnSelectMode 0", "screen");
        Assert.Contains("LBL_MODE_NAME: TOURNAMENT", tournament);
        // A negative reward in a mode record is shown as ???, and the tournament shows no
        // difficulty line.
        Assert.Contains("LBL_REWARD: x???", tournament);
        Assert.Contains("LBL_RULE: Win three fights", tournament);
        Assert.DoesNotContain("DIFFICULT", tournament);
        foreach (ConfigGameModeRecord record in ConfigDataManager.configGameMode.records)
        {
            string shown = Game.Do("click SelectModeView.OnSelectMode " + record.id, "screen");
            Assert.Contains("LBL_MODE_NAME: " + record.name, shown);
            Assert.Contains("LBL_RULE: " + record.rule, shown);
            // VERSUS is left out here because its reward changes with the difficulty, which is
            // checked below.
            if (record.id != (int)GameMode.VERSUS) Assert.Contains("LBL_REWARD: x" + (record.reward < 0 ? "???" : record.reward.ToString()), shown);
        }
        string versus = Game.Do("click SelectModeView.OnSelectMode 1", "screen");
        Assert.Contains("DIFFICULT: NORMAL", versus);
        Assert.Contains("LBL_REWARD: x200", versus);
        // Each OnChangeDiff click moves the reward on, from NORMAL's x200 to x300 to x100, and the
        // last choice is saved as EASY when Go is clicked.
        Assert.Contains("x300", Game.Do("click SelectModeView.OnChangeDiff", "screen"));
        Assert.Contains("x100", Game.Do("click SelectModeView.OnChangeDiff", "screen"));
        Assert.Contains("view: VersusView", Game.Do("click SelectModeView.OnGo", "wait 1", "screen"));
        Assert.Equal(GAME_DIFFICULT.EASY, DataManager.I.saveData.difficulty);
        Assert.Equal(GameMode.VERSUS, GameManager.I.gameMode);

        (int mode, string view)[] goes = { (0, "TournamentView"), (2, "ChallengesView"), (4, "BossView") };
        foreach (var (mode, view) in goes)
        {
            // Each mode starts after a restart, so each one is reached from the main menu through
            // OnPlay.
            Game.Restart();
            Game.Do("click MenuView.OnPlay", "wait 1", "click SelectModeView.OnSelectMode " + mode);
            Assert.Contains("view: " + view, Game.Do("click SelectModeView.OnGo", "wait 1", "screen"));
        }
        // The loop ends on BossView, so its OnBack leads back to the menu before the mode screen's
        // shop button is tried.
        Game.Do("click BossView.OnBack", "wait 1", "click MenuView.OnPlay", "wait 1");
        Assert.Contains("view: ShopView", Game.Do("click SelectModeView.OnShop", "wait 1", "screen"));
    }

    [Fact]
    public void SettingsToggleTakeEffectAndLastAfterARestart()
    {
        Game.StartNew();
        Game.Do("click MenuView.OnSetting", "wait 1");
        AudioSource sound = GameManager.I.transform.Find("Sound").GetComponent<AudioSource>();
        AudioSource music = GameManager.I.transform.Find("Music").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        // Stopping the sound source first means a later isPlaying can only come from clicks made
        // after the toggle.
        sound.Stop();
        Game.Do("click SettingView.OnSound");
        Assert.False(sound.isPlaying);
        // OnDiffifult is clicked once from a new save, and after the restart the setting reads
        // HARD.
        Game.Do("click SettingView.OnMusic", "click SettingView.OnDiffifult");
        Assert.False(music.isPlaying);
        Game.Do("click SettingView.OnBack", "wait 1");
        // The back click makes no sound either while sound is off.
        Assert.False(sound.isPlaying);

        Game.Restart();
        // Sound, music and difficulty are all read back from the save after the restart.
        Assert.False(GameManager.I.transform.Find("Music").GetComponent<AudioSource>().isPlaying);
        string settings = Game.Do("click MenuView.OnSetting", "wait 1", "screen");
        Assert.Contains("SOUND: OFF", settings);
        Assert.Contains("MUSIC: OFF", settings);
        Assert.Contains("DIFFICULT: HARD", settings);
        Game.Do("click SettingView.OnSound");
        // Turning sound back on makes that same click audible.
        Assert.True(GameManager.I.transform.Find("Sound").GetComponent<AudioSource>().isPlaying);
        Assert.Contains("view: TutorialView", Game.Do("click SettingView.OnControl", "wait 1", "screen"));
    }

    [Fact]
    public void TutorialPagesWrapAroundAndGoesBackToSettings()
    {
        Game.StartNew();
        string first = Game.Do("click MenuView.OnSetting", "wait 1", "click SettingView.OnControl", "wait 1", "screen");
        // There are four pages: Step1 and Step2 under BASIC CONTROL, then ADVANCE CONTROL; three
        // OnPre from page 3 go to 2, then 1, then wrap to Step4, and OnNext from Step4 wraps to
        // Step1.
        Assert.Contains("BASIC CONTROL", first);
        Assert.Contains("Step1", first);
        string second = Game.Do("click TutorialView.OnNext", "screen");
        Assert.Contains("BASIC CONTROL", second);
        Assert.Contains("Step2", second);
        Assert.Contains("ADVANCE CONTROL", Game.Do("click TutorialView.OnNext", "screen"));
        string last = Game.Do("click TutorialView.OnPre", "click TutorialView.OnPre", "click TutorialView.OnPre", "screen");
        Assert.Contains("Step4", last);
        Assert.Contains("ADVANCE CONTROL", last);
        Assert.Contains("Step1", Game.Do("click TutorialView.OnNext", "screen"));
        Assert.Contains("view: SettingView", Game.Do("click TutorialView.OnBack", "wait 1", "screen"));
    }

    [Fact]
    public void ShopUnlocksWithBoughtMoneyRefusesWithoutAndTheStoreAnswersUnpaidUnlessPaid()
    {
        Game.StartNew();
        string shop = Game.Do("click MenuView.OnShop", "wait 1", "screen");
        // The shop lists three items, the unlock costs 300, and a new save has no money for it.
        Assert.Equal(3, Host.Find("ShopItem").Count);
        Assert.Contains("LBL_PRICE: x300", shop);
        Assert.Contains("You don't have enough money", Game.Do("click ShopView.OnUnlock", "screen"));
        Game.Do("click MessageDialog.OnOK", "click ShopView.OnIAP", "wait 1");
        // The store answers unpaid unless StoreService.AnswerPaidForTest was called, so money
        // stays 0 at first and the same purchase then adds 1000.
        Assert.Contains("The purchase was not completed!!", Game.Do("click IAPShopView.OnBuy 1000", "screen"));
        Assert.Equal(0, DataManager.I.money);
        Game.Do("click MessageDialog.OnOK");
        StoreService.AnswerPaidForTest();
        Assert.Contains("Thank you for your purchase!!", Game.Do("click IAPShopView.OnBuy 1000", "screen"));
        Assert.Contains("LBL_MONEY: x1000", Game.Do("click MessageDialog.OnOK", "screen"));
        Game.Do("click IAPShopView.OnBack", "wait 1");
        string unlocked = Game.Do("click ShopView.OnUnlock", "screen");
        Assert.Contains("You have unlocked a new warrior!!", unlocked);
        // Unlocking spends 300, leaving 1000 - 300 = 700, unlocks warrior 10 and removes
        // UNLOCK_BTN; all of this lasts after a restart.
        Assert.Contains("LBL_MONEY: x700", unlocked);
        Assert.DoesNotContain("UNLOCK_BTN", unlocked);
        Game.Restart();
        Assert.True(DataManager.I.IsUnlockCharacter(10));
        Assert.Equal(700, DataManager.I.money);
        Assert.DoesNotContain("UNLOCK_BTN", Game.Do("click MenuView.OnShop", "wait 1", "screen"));
        Assert.StartsWith("nothing to click", Game.Do("click ShopView.OnUnlock"));
    }

    [Fact]
    public void VersusSetupStepsThroughWarriorsAndMapAndEntersTheBattle()
    {
        Game.StartNew();
        Game.Do("click MenuView.OnPlay", "wait 1", "click SelectModeView.OnGo", "wait 1");
        // Item 8 is locked but offered for 2000, while item 9 cannot be unlocked yet and only gets
        // a message.
        string unlock = Game.Do("click CharacterItem#8.BTN_CHOOSE", "screen");
        Assert.Contains("dialog: UnlockWarriorDialog", unlock);
        Assert.Contains("Title: Unlock", unlock);
        Assert.Contains("Message: 2000", unlock);
        Assert.DoesNotContain("dialog:", Game.Do("click YesNoDialog.OnNo", "screen"));
        Assert.Contains("can`t be unlocked yet", Game.Do("click CharacterItem#9.BTN_CHOOSE", "screen"));
        Assert.DoesNotContain("dialog:", Game.Do("click MessageDialog.OnOK", "screen"));

        // The first choice sets player 1 and Done moves on to the opponent; OnResetChoose goes
        // back so player 1 can be chosen again as avatar_kaito.
        Assert.Contains("VersusPlayer1 <avatar_mira>", Game.Do("click CharacterItem#2.BTN_CHOOSE", "screen"));
        Game.Do("click VersusView.OnDone", "click CharacterItem#4.BTN_CHOOSE");
        Assert.Contains("VersusPlayer1 <avatar_kaito>", Game.Do("click VersusView.OnResetChoose", "click CharacterItem#0.BTN_CHOOSE", "screen"));
        Game.Do("click VersusView.OnDone", "click CharacterItem#4.BTN_CHOOSE", "click VersusView.OnDone", "wait 1");
        // Once both warriors are chosen the map list sits at y 300, and back moves it to y 1000,
        // each compared to one decimal place.
        Assert.Equal(300f, The("MapList").anchoredPosition.y, 1);
        Game.Do("click VersusView.OnBack", "wait 1");
        Assert.Equal(1000f, The("MapList").anchoredPosition.y, 1);
        // The chosen map is still marked when the player leaves and comes back.
        Game.Do("click VersusView.OnDone", "wait 1", "click StageItem#2.BTN_CHOOSE", "click VersusView.OnBack", "click VersusView.OnBack",
            "click VersusView.OnBack", "wait 1", "click MenuView.OnPlay", "wait 1", "click SelectModeView.OnGo", "wait 1",
            "click VersusView.OnDone", "click VersusView.OnDone", "wait 1");
        // After the round trip, StageItem#2 is still shown as map_03 with the Choosed mark.
        Assert.Contains("Map [map_03]\n  Choosed [choosed]", Game.Screen());
        Game.Do("click VersusView.OnDone");

        // The stored ids are one above the chosen item indices: map item 2 gives map_id 3, warrior
        // 0 gives player_id 1 and warrior 4 gives npc_id 5.
        Assert.Equal(3, GameManager.I.map_id);
        Assert.Equal(1, GameManager.I.player_id);
        Assert.Equal(5, GameManager.I.npc_id);
        Assert.True(GlobalGUI.I.loadBattle.gameObject.activeSelf);
        Game.Do("wait 0.4");
        // After 0.4 s at most one LoadEmptySceneHandle exists and it must be non-null;
        // SingleOrDefault throws if there are two.
        Assert.NotNull(Object.FindObjectsOfType<LoadEmptySceneHandle>().SingleOrDefault());
        Game.Do("wait 1");
        Assert.Equal("NPC_Jin", Game.The<NpcControl>().name);
        // Single throws unless exactly one trimmed screen line starts with Background.
        Assert.Equal("Background <map03>", Game.Screen().Split('\n').Select(l => l.Trim()).Single(l => l.StartsWith("Background")));
    }

    static RectTransform The(string name)
    {
        // Finds a child of the single VersusView by name and casts it to RectTransform so its
        // anchored position can be read.
        return (RectTransform)Game.The<VersusView>().transform.Find(name);
    }

    [Fact]
    public void TournamentStartsFromTheChosenWarriorAndKeepsItsBracket()
    {
        Game.StartNew();
        string none = Game.Do("click MenuView.OnPlay", "wait 1", "click SelectModeView.OnSelectMode 0", "click SelectModeView.OnGo", "wait 1", "screen");
        Assert.Contains("NEW TOURNAMENT", none);
        Assert.DoesNotContain("START FIGHT", none);
        // Before any tournament the screen offers only NEW TOURNAMENT and shows no avatars.
        Assert.DoesNotContain("Avatar", none);
        // OnPre on the arcade picker moves to Kenta; choosing gives a bracket of 8 distinct
        // warriors with the player as warrior 8.
        Assert.Contains("LBL_NAME: Kenta", Game.Do("click TournamentView.OnNewTournament", "wait 1", "click ArcadeView.OnPre", "screen"));
        string bracket = Game.Do("click ArcadeView.OnChoose", "wait 1", "screen");
        Assert.Contains("START FIGHT", bracket);
        Assert.Equal(8, TournamentManager.I.tournamentData.warriorList.Select(w => w.warriorID).Distinct().Count());
        Assert.Equal(8, TournamentManager.I.GetPlayerWarriorID());

        Game.Restart();
        string again = Game.Do("click MenuView.OnPlay", "wait 1", "click SelectModeView.OnSelectMode 0", "click SelectModeView.OnGo", "wait 1", "screen");
        // After a restart the whole screen text must equal the saved bracket exactly.
        Assert.Equal(bracket, again);
        string ended = Game.Do("click TournamentView.OnFinishTournament", "screen");
        Assert.Contains("NEW TOURNAMENT", ended);
        Assert.DoesNotContain("START FIGHT", ended);
        // OnFinishTournament ends the tournament without a fight and sets currentRound to 3.
        Assert.Equal(3, TournamentManager.I.tournamentData.currentRound);
    }
}
