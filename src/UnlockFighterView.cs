/*
 * Shows the warrior that RewardView just unlocked, looked up from GameManager.showUnlockWarrior.
 * OK then moves to the view that RewardView stored in queuViewIndex.
 */
using UnityEngine;

public class UnlockFighterView : View
{
    public override void Setup(ViewParams viewParams)
    {
        var warrior = ConfigDataManager.configWarrior.GetRecord(SingletonMono<GameManager>.I.showUnlockWarrior);
        // The full avatar is drawn by UI2DManager, not by widgets on this view.
        SingletonMono<UI2DManager>.I.ShowUnlockWarrior(warrior.GetFullAvatar());
    }

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.UNLOCK);
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(SingletonMono<GameManager>.I.queuViewIndex));
    }
}
