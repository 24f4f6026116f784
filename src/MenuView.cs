/// <summary>
/// The main menu: to mode select, settings, the shop and the credits.
/// </summary>
public class MenuView : View
{
    public override bool PreWalkIn()
    {
        // Shows the menu's 2D layer, then returns the base result unchanged.
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.MENU);
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        // Ends the loading overlay that the button handlers start before they switch here.
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    public void OnPlay()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // The view switch is passed to StartoadView as a callback instead of running at once, so
        // the switch happens under the loading overlay.
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.SelectModeView));
    }

    public void OnSetting()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.SettingView));
    }

    public void OnShop()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.ShopView));
    }

    public void OnCredit()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // Credits open as a dialog over the menu, with no overlay or view switch.
        DialogManager.Show(DialogIndex.CreditDialog);
    }
}
