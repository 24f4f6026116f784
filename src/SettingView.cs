/*
 * Settings screen that toggles sound, music and difficulty and shows each value in its label.
 * Setup reads the current values from DataManager and GameManager. Each handler flips or cycles
 * the stored value and then rewrites the label to match. Difficulty is saved with SaveGameDiff on
 * every press.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingView : View
{
    [SerializeField] private Text SOUND_LBL, MUSIC_LBL, DIFF_LBL;

    public override void Setup(ViewParams viewParams)
    {
        if (SingletonMono<DataManager>.I.IsSoundOn == true)
        {
            SOUND_LBL.text = "SOUND: ON";
        }
        else
        {
            SOUND_LBL.text = "SOUND: OFF";
        }

        if (SingletonMono<DataManager>.I.IsMusicOn == true)
        {
            MUSIC_LBL.text = "MUSIC: ON";
        }
        else
        {
            MUSIC_LBL.text = "MUSIC: OFF";
        }

        // If gameDiff matches none of the three values, the label keeps whatever text it already
        // had.
        if (SingletonMono<GameManager>.I.gameDiff == GAME_DIFFICULT.NORMAL)
        {
            DIFF_LBL.text = "DIFFICULT: NORMAL";
        }
        else if (SingletonMono<GameManager>.I.gameDiff == GAME_DIFFICULT.HARD)
        {
            DIFF_LBL.text = "DIFFICULT: HARD";
        }
        else if (SingletonMono<GameManager>.I.gameDiff == GAME_DIFFICULT.EASY)
        {
            DIFF_LBL.text = "DIFFICULT: EASY";
        }
    }

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.TUTORIAL);
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    public void OnSound()
    {
        // The flag is flipped first and then read back, so the label always shows the stored value
        // after the change.
        SingletonMono<DataManager>.I.IsSoundOn = !SingletonMono<DataManager>.I.IsSoundOn;
        if (SingletonMono<DataManager>.I.IsSoundOn == true)
        {
            SOUND_LBL.text = "SOUND: ON";
        }
        else
        {
            SOUND_LBL.text = "SOUND: OFF";
        }

        // The click plays after the flag has changed.
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    }

    public void OnMusic()
    {
        // Music works the same way as sound: flip the flag, then rebuild the label from the new
        // value.
        SingletonMono<DataManager>.I.IsMusicOn = !SingletonMono<DataManager>.I.IsMusicOn;
        if (SingletonMono<DataManager>.I.IsMusicOn)
        {
            MUSIC_LBL.text = "MUSIC: ON";
        }
        else
        {
            MUSIC_LBL.text = "MUSIC: OFF";
        }

        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    }

    public void OnDiffifult()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // The same EASY to NORMAL to HARD to EASY cycle as the mode screen, but here each branch
        // sets its own label.
        if (SingletonMono<GameManager>.I.gameDiff == GAME_DIFFICULT.EASY)
        {
            SingletonMono<GameManager>.I.gameDiff = GAME_DIFFICULT.NORMAL;
            DIFF_LBL.text = "DIFFICULT: NORMAL";
        }
        else if (SingletonMono<GameManager>.I.gameDiff == GAME_DIFFICULT.NORMAL)
        {
            SingletonMono<GameManager>.I.gameDiff = GAME_DIFFICULT.HARD;
            DIFF_LBL.text = "DIFFICULT: HARD";
        }
        else if (SingletonMono<GameManager>.I.gameDiff == GAME_DIFFICULT.HARD)
        {
            SingletonMono<GameManager>.I.gameDiff = GAME_DIFFICULT.EASY;
            DIFF_LBL.text = "DIFFICULT: EASY";
        }
        // Saved on every press, even if gameDiff matched none of the branches.
        SingletonMono<DataManager>.I.SaveGameDiff();
    }

    public void OnControl()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // Opens the tutorial, whose Back button returns to this screen.
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.TutorialView));
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.BackEmptyWithView(ViewIndex.MenuView));
    }
}
