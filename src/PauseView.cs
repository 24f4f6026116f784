/// <summary>
/// The fight stands still while this view shows.
/// </summary>
public class PauseView : View
{
    public override void Setup(ViewParams viewParams)
    {
        // Pauses the fight each time the view is set up.
        SingletonMono<InGameManager>.I.PauseGame(true);
    }

    public void OnResume()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // Unpauses before switching to the empty view.
        SingletonMono<InGameManager>.I.PauseGame(false);
        ViewManager.SwitchView(ViewIndex.EmptyView);
    }

    public void OnQuit()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        // Clears to the menu view, then asks InGameManager to change scene.
        SingletonMono<GameManager>.I.ClearToMenu(ViewIndex.MenuView);
        SingletonMono<InGameManager>.I.ChangeScene();
    }
}
