// Pausing, the end of a fight and the rewards, and the fights of the tournament, the challenges and
// the bosses, each from the mode's screen into the fight and back.
using Ads;
using UnityEngine;
using Xunit;

public class FlowTests
{
    static PlayerControl P { get { return Fight.Player; } }
    static NpcControl N { get { return Fight.Npc; } }

    [Fact]
    public void PauseStopsTheFightResumeGoesOnQuitReturnsToTheMenu()
    {
        // This fight is not passive, so the NPC is free to move unless the pause holds it.
        Fight.Versus(0, 1);
        Assert.Contains("view: PauseView", Game.Do("click InGameGUI.OnPause", "screen"));
        Vector3 npc = N.transform.position;
        StateID state = N.currentStateID;
        Game.Do("stick 1 0", "wait 1");
        // Position and state must match exactly after a second of stick input during the pause.
        Assert.Equal(npc, N.transform.position);
        Assert.Equal(state, N.currentStateID);
        Assert.Equal(StateID.IDLE_STATE, P.currentStateID);
        Assert.Contains("view: EmptyView", Game.Do("click PauseView.OnResume", "wait 0.3", "screen"));
        // Input during the pause leaves the player idle, but after resume the stick that is still
        // held moves it at once.
        Assert.Equal(StateID.MOVE_STATE, P.currentStateID);
        Assert.Contains("view: MenuView", Game.Do("stick 0 0", "click InGameGUI.OnPause", "click PauseView.OnQuit", "wait 2", "screen"));
        // Quitting removes every BaseCharacter, and the main menu's load screen is hidden again
        // after 2 s.
        Assert.Empty(Object.FindObjectsOfType<BaseCharacter>());
        Assert.False(GlobalGUI.I.loadMainMenu.gameObject.activeSelf);
    }

    [Fact]
    public void RewardIsClaimedIntoPowerUnlocksAWarriorAndALossOffersOnlyNext()
    {
        Fight.Versus(0, 1, passive: true);
        string reward = Fight.KO(N);
        // The first win pays +200 with only a plain CLAIM; CLAIM X2 appears only after
        // AdService.MakeReadyForTest in the next fight.
        Assert.Contains("LBL_REWARD: +200", reward);
        Assert.Contains("BTN_CLAIM: CLAIM", reward);
        Assert.DoesNotContain("CLAIM X2", reward);
        Assert.DoesNotContain("NEXT", reward);
        Assert.Contains("view: VersusView", Game.Do("click RewardView.OnClaim", "wait 2", "screen"));
        // Claiming adds the reward to power and leaves money at 0.
        Assert.Equal(200, DataManager.I.power);
        Assert.Equal(0, DataManager.I.money);
        Assert.NotNull(UI2DManager.I);

        Game.Do("click VersusView.OnDone", "click VersusView.OnDone", "wait 1", "click VersusView.OnDone");
        Fight.Started(passive: true);
        AdService.MakeReadyForTest();
        Assert.Contains("CLAIM X2", Fight.KO(N));
        string unlocked = Game.Do("click RewardView.OnClaimX2", "wait 2", "screen");
        // X2 doubles the second +200, so power goes from 200 to 200 + 400 = 600, and this claim
        // also unlocks warrior 10, shown as avatar_zeno.
        Assert.Equal(600, DataManager.I.power);
        Assert.Contains("view: UnlockFighterView", unlocked);
        Assert.Contains("UnlockWarrior <avatar_zeno>", unlocked);
        Assert.True(DataManager.I.IsUnlockCharacter(10));
        Assert.Contains("view: VersusView", Game.Do("click UnlockFighterView.OnOK", "wait 1", "screen"));

        Game.Do("click VersusView.OnDone", "click VersusView.OnDone", "wait 1", "click VersusView.OnDone");
        Fight.Started(passive: true);
        string loss = Fight.KO(P);
        // A loss shows +00000 and offers only NEXT, so OnClaim has nothing to click.
        Assert.Contains("LBL_REWARD: +00000", loss);
        Assert.Contains("NEXT", loss);
        Assert.DoesNotContain("BTN_CLAIM", loss);
        Assert.StartsWith("nothing to click", Game.Do("click RewardView.OnClaim"));
        Assert.Contains("view: VersusView", Game.Do("click RewardView.OnNext", "wait 2", "screen"));
        Game.Restart();
        // Power survives a restart on the same save.
        Assert.Equal(600, DataManager.I.power);
    }

    /// <summary>
    /// Opens the tournament mode; when afterNew is given it starts a new tournament and runs that
    /// command, such as a choice on ArcadeView, before returning the screen.
    /// </summary>
    static string Tournament(string afterNew = null)
    {
        Game.Do("click MenuView.OnPlay", "wait 1", "click SelectModeView.OnSelectMode 0", "click SelectModeView.OnGo", "wait 1");
        if (afterNew != null) Game.Do("click TournamentView.OnNewTournament", "wait 1", afterNew, "wait 1");
        return Game.Screen();
    }

    static void StartFight()
    {
        Game.Do("click TournamentView.OnStartFight");
        Fight.Started(passive: true);
        // Matches the spawned NPC to a config record by its name, NPC_ plus config_asset, and
        // checks that record's id against the enemy the manager reports.
        Assert.Equal(TournamentManager.I.GetEnemyWarriorID(), ConfigDataManager.configWarrior.records.Find(r => N.name == "NPC_" + r.config_asset).id);
    }

    [Fact]
    public void TournamentWinsAdvanceTheBracketAndLossesOrQuitsEndIt()
    {
        Game.StartNew();
        Tournament("click ArcadeView.OnChoose");
        // The player's first opponent is the second entry of warriorList.
        Assert.Equal(TournamentManager.I.tournamentData.warriorList[1].warriorID, TournamentManager.I.GetEnemyWarriorID());
        StartFight();
        Assert.Contains("LBL_REWARD: +100", Fight.KO(N));
        Game.Do("click RewardView.OnClaim", "wait 2");
        Assert.Equal(1, TournamentManager.I.tournamentData.currentRound);
        TournamentWarriorData[] list = TournamentManager.I.tournamentData.warriorList;
        // Entries pair as 0-1, 2-3, 4-5 and 6-7; after round one exactly one warrior of each pair
        // has currentRound 1 and the other has 0.
        for (int pair = 0; pair < 4; pair++)
            Assert.Equal(1, list[2 * pair].currentRound + list[2 * pair + 1].currentRound);
        StartFight();
        // Round rewards grow from 100 to 300 to 500, and the second win also shows
        // UnlockFighterView before the bracket returns.
        Assert.Contains("LBL_REWARD: +300", Fight.KO(N));
        Assert.Contains("view: UnlockFighterView", Game.Do("click RewardView.OnClaim", "wait 2", "screen"));
        Assert.Contains("view: TournamentView", Game.Do("click UnlockFighterView.OnOK", "wait 1", "screen"));
        StartFight();
        Assert.Contains("LBL_REWARD: +500", Fight.KO(N));
        string champion = Game.Do("click RewardView.OnClaim", "wait 2", "screen");
        Assert.Contains("view: TournamentView", champion);
        Assert.Contains("NEW TOURNAMENT", champion);
        Assert.DoesNotContain("START FIGHT", champion);
        Assert.Equal(3, TournamentManager.I.tournamentData.warriorList[0].currentRound);
        // Power 900 is 100 + 300 + 500; after the title the player is at round 3 and GetReward
        // returns 0.
        Assert.Equal(900, DataManager.I.power);
        Assert.Equal(0, TournamentManager.I.GetReward());

        Game.Do("click TournamentView.OnNewTournament", "wait 1", "click ArcadeView.OnChoose", "wait 1");
        StartFight();
        Fight.KO(P);
        Assert.Contains("NEW TOURNAMENT", Game.Do("click RewardView.OnNext", "wait 2", "screen"));
        // A loss resets the player's currentRound to 0 and offers NEW TOURNAMENT again.
        Assert.Equal(0, TournamentManager.I.tournamentData.warriorList[0].currentRound);

        Game.Do("click TournamentView.OnNewTournament", "wait 1", "click ArcadeView.OnChoose", "wait 1");
        StartFight();
        Game.Do("click InGameGUI.OnPause", "click PauseView.OnQuit", "wait 2");
        Game.Restart();
        // Quitting mid-fight leaves startedAMatch set in the save; on the next visit the
        // tournament counts as over, with currentRound 3 and the player at round 0.
        Assert.True(TournamentManager.I.tournamentData.startedAMatch);
        Assert.Contains("NEW TOURNAMENT", Tournament());
        Assert.Equal(3, TournamentManager.I.tournamentData.currentRound);
        Assert.Equal(0, TournamentManager.I.tournamentData.warriorList[0].currentRound);
    }

    [Fact]
    public void ChallengeFightUsesItsRecordAndAClaimMovesOn()
    {
        Game.StartNew();
        // Mode 2 opens the challenges, and the first one is Player_Kaito against NPC_Ren on map01.
        Game.Do("click MenuView.OnPlay", "wait 1", "click SelectModeView.OnSelectMode 2", "click SelectModeView.OnGo", "wait 1",
            "click ChallengesView.OnFight");
        Fight.Started();
        Assert.Equal("Player_Kaito", P.name);
        Assert.Equal("NPC_Ren", N.name);
        Assert.Contains("Background <map01>", Game.Screen());
        Assert.Contains("LBL_REWARD: +150", Fight.KO(N));
        // Claiming the +150 moves on to the next challenge, RISING STAR with Mira against Jin for
        // x250, and leaves power at 150.
        string next = Game.Do("click RewardView.OnClaim", "wait 2", "screen");
        Assert.Contains("view: ChallengesView", next);
        Assert.Contains("LBL_NAME: RISING STAR", next);
        Assert.Contains("LBL_PLAYER: Mira", next);
        Assert.Contains("LBL_ENEMY: Jin", next);
        Assert.Contains("LBL_REWARD: x250", next);
        Assert.Equal(150, DataManager.I.power);
    }

    [Fact]
    public void BossKeepsTheDamageDealtAndTheNextComesOnceItIsBeaten()
    {
        Game.StartNew();
        // Saving 1200 damage before the mode opens leaves the boss at 3000 - 1200 = 1800, both on
        // the boss screen and in the fight.
        DataManager.I.SaveBossDamage(1200);
        string boss = Game.Do("click MenuView.OnPlay", "wait 1", "click SelectModeView.OnSelectMode 4", "click SelectModeView.OnGo", "wait 1", "screen");
        Assert.Contains("LBL_NAME: Kaito Blaze", boss);
        Assert.Contains("LBL_HP: HP: 1800/3000", boss);
        Game.Do("click BossView.OnFight");
        Fight.Started(passive: true);
        Assert.Equal("NPC_KaitoBlaze", N.name);
        Assert.Equal(1800, (int)N.HP);
        Assert.Equal(3000, (int)N.maxHP);
        // With the HP set to 1000 and the player then losing, the boss screen shows the lowered
        // 1000/3000 and the next fight starts from it.
        N.HP = 1000;
        Fight.KO(P);
        Assert.Contains("LBL_HP: HP: 1000/3000", Game.Do("click RewardView.OnNext", "wait 2", "screen"));

        Game.Do("click BossView.OnFight");
        Fight.Started(passive: true);
        Assert.Equal(1000, (int)N.HP);
        // Beating the boss pays +0 here, and the mode then shows the next boss, Zeno, at a full
        // 4000/4000.
        Assert.Contains("LBL_REWARD: +0", Fight.KO(N));
        Game.Do("click RewardView.OnClaim", "wait 2", "click MenuView.OnPlay", "wait 1", "click SelectModeView.OnSelectMode 4");
        string next = Game.Do("click SelectModeView.OnGo", "wait 1", "screen");
        Assert.Contains("LBL_NAME: Zeno", next);
        Assert.Contains("LBL_HP: HP: 4000/4000", next);
    }
}
