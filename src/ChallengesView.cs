/*
 * Reads the saved challenge id, looks up its record, and shows the challenge's name and reward and
 * the names of its two warriors from the warrior table. Fighting and going back go through
 * GameManager and the loading view.
 */
using UnityEngine.UI;

/// <summary>
/// The current challenge: its name, the two warriors and the reward.
/// </summary>
public class ChallengesView : View
{
    public Text LBL_NAME;
    public Text LBL_PLAYER;
    public Text LBL_ENEMY;
    public Text LBL_REWARD;

    public override void Setup(ViewParams viewParams)
    {
        ConfigChallengesRecord challenge = ConfigDataManager.configChallenges.GetRecord(SingletonMono<DataManager>.I.saveData.challengesID);
        LBL_NAME.text = challenge.name;
        LBL_PLAYER.text = ConfigDataManager.configWarrior.GetRecord(challenge.player_id).name;
        LBL_ENEMY.text = ConfigDataManager.configWarrior.GetRecord(challenge.enemy_id).name;
        LBL_REWARD.text = string.Format("x{0}", challenge.reward);
    }

    public override void WalkedIn()
    {
        // Closes the loading view once this view has walked in; unlike BossView, it shows no 2D UI
        // before walking in.
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    public void OnFight()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.FIGHT);
        SingletonMono<GameManager>.I.OnPlay();
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.BackEmptyWithView(ViewIndex.MenuView));
    }
}
