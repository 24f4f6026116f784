/*
 * Paged credits dialog. Setup resets to page 0, and the next and previous buttons step through
 * contentList with wraparound, activating only the current page object. Close hides the top
 * dialog.
 */
using UnityEngine;

public class CreditDialog : BaseDialog {

    [SerializeField]
    private GameObject[] contentList;
    int currentPage;

    public override void Setup(DialogParams dialogParams)
    {
        currentPage     = 0;
        ShowPage();
    }

    void ShowPage()
    {
        for (int i = 0; i < contentList.Length; i++)
        {
            contentList[i].SetActive(i == currentPage);
        }
    }

    public void OnNextPage()
    {
        AudioManager.I.PlaySound(MenuSoundIndex.CLICK);
        currentPage++;
        // Wraps past the last page back to the first: with 3 pages, page 2 goes to 3 and then to
        // 0.
        if (currentPage >= contentList.Length)
        {
            currentPage = 0;
        }
        ShowPage();
    }

    public void OnPrevPage()
    {
        AudioManager.I.PlaySound(MenuSoundIndex.CLICK);
        currentPage--;
        // Going back from page 0 lands on the last page.
        if (currentPage < 0)
        {
            currentPage = contentList.Length - 1;
        }
        ShowPage();
    }

    public void OnClose()
    {
        AudioManager.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
}
