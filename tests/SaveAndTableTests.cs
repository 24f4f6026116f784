// The rules the challenge and boss modes rest on: which comes next once one is won.
using System.Linq;
using Xunit;

public class SaveAndTableTests
{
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
}
