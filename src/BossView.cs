/*
 * Fills the view from the saved boss id and its config record. Fighting and going back go through
 * GameManager and the loading view.
 */
using UnityEngine.UI;

/// <summary>
/// The current boss and the hp it has left.
/// </summary>
public class BossView : View
{
    public Text LBL_NAME;
    public Text LBL_HP;
    public Text LBL_REWARD;

    public override void Setup(ViewParams viewParams)
    {
        BossData bossData = SingletonMono<DataManager>.I.saveData.bossData;
        ConfigBossRecord boss = ConfigDataManager.configBoss.GetRecord(bossData.bossID);
        // The boss record holds the warrior id of the boss, and the name comes from the warrior
        // table.
        LBL_NAME.text = ConfigDataManager.configWarrior.GetRecord(boss.boss_id).name;
        // The hp left is the config hp minus the damage saved from earlier fights; 5000 hp with
        // 1200 dealt shows HP: 3800/5000.
        LBL_HP.text = string.Format("HP: {0}/{1}", boss.hp - bossData.bossDamaged, boss.hp);
        LBL_REWARD.text = string.Format("x{0}", boss.reward);
    }

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.BOSSMODE);
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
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
