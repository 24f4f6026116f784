/*
 * Mode-selection screen. The chosen mode is held locally in currentGameMode and is written to
 * GameManager only when Go is pressed. ShowMode fills the name, rule and reward text from the
 * mode's config record and highlights the matching button. ShowDifficult then shows the difficulty
 * toggle and, for Versus, replaces the reward text. Difficulty changes go straight into
 * GameManager.gameDiff but are saved only when Go is pressed in Versus.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectModeView : View
{
    [SerializeField] private Text LBL_MONEY;
    [SerializeField] private Text LBL_MODE_NAME;
    [SerializeField] private Text LBL_REWARD;
    [SerializeField] private Text LBL_RULE;
    [SerializeField] private Image[] IMG_BTN_MODE;
    [SerializeField] private Color choosedColor;
    [SerializeField] private Text LBL_DIFF;
    [SerializeField] private GameObject BTN_DIFF;

    /// <summary>
    /// Setup does not reset this field, so an instance that is set up again keeps its last
    /// selection.
    /// </summary>
    private GameMode currentGameMode = GameMode.VERSUS;

    public override void Setup(ViewParams viewParams)
    {
        LBL_MONEY.text = string.Format("x{0}", SingletonMono<DataManager>.I.money);
        ShowMode();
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

    /// <summary>
    /// mode is a GameMode value passed as an int from each mode button, and it is cast without a
    /// check.
    /// </summary>
    public void OnSelectMode(int mode)
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        currentGameMode = (GameMode)mode;
        ShowMode();
    }

    private void ShowMode()
    {
        int mode_num = (int)currentGameMode;
        var modeRecord = ConfigDataManager.configGameMode.GetRecord(mode_num);
        LBL_MODE_NAME.text = modeRecord.name;
        LBL_RULE.text = modeRecord.rule;
        // A negative reward in the config is shown as "x???" instead of a number.
        if (modeRecord.reward < 0)
        {
            LBL_REWARD.text = "x???";
        }
        else
        {
            LBL_REWARD.text = string.Format("x{0}", modeRecord.reward);
        }

        // The loop is fixed at five, so IMG_BTN_MODE needs at least five entries, and mode numbers
        // map to buttons by index. For example, mode 2 tints the third button.
        for (int i = 0; i < 5; i++)
        {
            if (i == mode_num)
            {
                IMG_BTN_MODE[i].color = choosedColor;
            }
            else
            {
                IMG_BTN_MODE[i].color = Color.white;
            }
        }

        ShowDifficult();
    }

    private void ShowDifficult()
    {
        // For Versus, the reward text that ShowMode set is replaced by a per-difficulty amount:
        // EASY 100, NORMAL 200, HARD 300. Any value other than EASY or NORMAL is shown as HARD.
        if (currentGameMode == GameMode.VERSUS)
        {
            BTN_DIFF.SetActive(true);
            if (SingletonMono<GameManager>.I.gameDiff == GAME_DIFFICULT.EASY)
            {
                LBL_DIFF.text = "DIFFICULT: EASY";
                LBL_REWARD.text = "x100";
            }
            else if (SingletonMono<GameManager>.I.gameDiff == GAME_DIFFICULT.NORMAL)
            {
                LBL_DIFF.text = "DIFFICULT: NORMAL";
                LBL_REWARD.text = "x200";
            }
            else
            {
                LBL_DIFF.text = "DIFFICULT: HARD";
                LBL_REWARD.text = "x300";
            }
        }
        else
        {
            BTN_DIFF.SetActive(false);
        }
    }

    public void OnGo()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // The selection becomes the game mode only here. Leaving through Back or Shop discards it.
        SingletonMono<GameManager>.I.gameMode = currentGameMode;

        if (currentGameMode == GameMode.TOURNAMENT)
        {
            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.TournamentView));
        }
        else if (currentGameMode == GameMode.CHALLENGES)
        {
            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.ChallengesView));
        }
        else if (currentGameMode == GameMode.BOSS)
        {
            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.BossView));
        }
        else
        {
            // Only the Versus branch saves gameDiff, and the difficulty button is shown only for
            // Versus.
            SingletonMono<DataManager>.I.SaveGameDiff();
            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.SwitchView(ViewIndex.VersusView));
        }
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.BackEmptyWithView(ViewIndex.MenuView));
    }

    public void OnShop()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.BackEmptyWithView(ViewIndex.ShopView));
    }

    /// <summary>
    /// Cycles EASY to NORMAL to HARD and back to EASY directly in GameManager. From this screen the
    /// value is saved only when OnGo later takes the Versus branch.
    /// </summary>
    public void OnChangeDiff()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        if (SingletonMono<GameManager>.I.gameDiff == GAME_DIFFICULT.EASY)
        {
            SingletonMono<GameManager>.I.gameDiff = GAME_DIFFICULT.NORMAL;
        }
        else if (SingletonMono<GameManager>.I.gameDiff == GAME_DIFFICULT.NORMAL)
        {
            SingletonMono<GameManager>.I.gameDiff = GAME_DIFFICULT.HARD;
        }
        else
        {
            SingletonMono<GameManager>.I.gameDiff = GAME_DIFFICULT.EASY;
        }

        ShowDifficult();
    }

    public void OnMultiPlay()
    {
    }
}
