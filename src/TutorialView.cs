/*
 * Pages through the tutorialStep objects, showing one at a time and wrapping around in both
 * directions. Setup always starts at page 0.
 */
using UnityEngine;

public class TutorialView : View
{
    [SerializeField] UnityEngine.UI.Text LBL_TITLE;
    [SerializeField] GameObject[] tutorialStep;

    private int curentPage;

    public override void Setup(ViewParams viewParams)
    {
        curentPage = 0;
        ShowPage();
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

    public void OnNext()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        // Wraps past the last page. With five pages, Next on page 4 shows page 0.
        curentPage++;
        if (curentPage >= tutorialStep.Length)
        {
            curentPage = 0;
        }

        ShowPage();
    }

    public void OnPre()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        curentPage--;
        if (curentPage < 0)
        {
            // Previous on page 0 wraps to the last page.
            curentPage = tutorialStep.Length - 1;
        }

        ShowPage();
    }

    private void ShowPage()
    {
        int max = tutorialStep.Length;
        for (int j = 0; j < max; j++)
        {
            tutorialStep[j].SetActive(j == curentPage);
        }

        // Pages 0 and 1 use the basic title, and every later page uses the advanced one.
        if (curentPage < 2)
        {
            LBL_TITLE.text = "BASIC CONTROL";
        }
        else
        {
            LBL_TITLE.text = "ADVANCE CONTROL";
        }
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        // Returns to the settings screen, which opens this view.
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => ViewManager.BackEmptyWithView(ViewIndex.SettingView));
    }
}
