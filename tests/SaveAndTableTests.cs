// The rules the menus rest on: the save, the tournament bracket and the config tables.
using System.Linq;
using Xunit;

public class SaveAndTableTests
{
    [Fact]
    public void SaveStartsWithTheFreeWarriorsAndKeepsMoneyPowerAndUnlocksAfterARestart()
    {
        Game.StartNew();
        DataManager data = DataManager.I;
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, data.saveData.unlockCharacter);
        data.RaisePower(250);
        Assert.Equal(250, data.power);
        Assert.Equal(0, data.money);
        data.AddMoney(250);
        data.UnlockNewCharacter(200, 10);
        data.IsSoundOn = false;
        Game.Restart();
        data = DataManager.I;
        Assert.Equal(50, data.money);
        Assert.Equal(250, data.power);
        Assert.True(data.IsUnlockCharacter(10));
        Assert.False(data.IsUnlockCharacter(9));
        Assert.False(data.IsSoundOn);
    }

    [Fact]
    public void ChallengesAndBossesMoveOnAndWrapAround()
    {
        Game.StartNew();
        DataManager data = DataManager.I;
        data.UpdateChallenges();
        data.UpdateChallenges();
        Assert.Equal(3, data.saveData.challengesID);
        data.UpdateChallenges();
        Assert.Equal(1, data.saveData.challengesID);

        data.SaveBossDamage(2999);
        data.LoadNewBoss();
        Assert.Equal(1, data.saveData.bossData.bossID);
        data.SaveBossDamage(3000);
        data.LoadNewBoss();
        Assert.Equal(2, data.saveData.bossData.bossID);
        Assert.Equal(0, data.saveData.bossData.bossDamaged);
    }

    [Fact]
    public void TableLooksRecordsUpByIdInFileOrder()
    {
        Game.StartNew();
        Assert.Equal("Zeno", ConfigDataManager.configWarrior.GetWarriorById(10).name);
        Assert.Equal(Enumerable.Range(1, 10), ConfigDataManager.configWarrior.records.Select(r => r.id));
        Assert.Equal(200, ConfigDataManager.configGameMode.GetRecord((int)GameMode.VERSUS).reward);
        Assert.Null(ConfigDataManager.configBoss.GetRecord(99));
    }

    [Fact]
    public void TournamentRoundsAdvanceTheBracketAndPersist()
    {
        Game.StartNew();
        TournamentManager tournament = TournamentManager.I;
        tournament.StartNewTournament(3);
        TournamentWarriorData[] list = tournament.tournamentData.warriorList;
        Assert.Equal(3, list[0].warriorID);
        Assert.Equal(8, list.Select(w => w.warriorID).Distinct().Count());
        Assert.Equal(list[1].warriorID, tournament.GetEnemyWarriorID());
        Assert.Equal(100, tournament.GetReward());

        tournament.FinishRound();
        Assert.Equal(1, tournament.tournamentData.currentRound);
        Assert.Equal(1, list[0].currentRound);
        for (int pair = 0; pair < 4; pair++)
            Assert.Equal(1, list[2 * pair].currentRound + list[2 * pair + 1].currentRound);
        Assert.Equal(300, tournament.GetReward());

        tournament.UpdateMatchStarted();
        Host.Wait(0.1f);
        Game.Restart();
        tournament = TournamentManager.I;
        Assert.Equal(1, tournament.tournamentData.currentRound);
        Assert.True(tournament.tournamentData.startedAMatch);
        tournament.CheckMatchFinish();
        Assert.Equal(3, tournament.tournamentData.currentRound);
        Assert.Equal(1, tournament.tournamentData.warriorList[0].currentRound);
        Assert.Single(tournament.tournamentData.warriorList, w => w.currentRound == 3);
        Assert.Equal(0, tournament.GetReward());
    }
}
