/*
 * Holds one pre-instantiated copy of each dialog prefab under this transform. InitDialogs must run
 * before SpawmDialog or DespawnDialog. Those two create and destroy nothing; they only toggle the
 * visibility of the existing instances whose dialogID matches.
 */
using UnityEngine;

public class DialogGroup : MonoBehaviour
{
    [SerializeField]
    private GameObject[] dialogObjectList;
    BaseDialog[] dialogList;

    public void InitDialogs()
    {
        int dialogCount = dialogObjectList.Length;
        dialogList      = new BaseDialog[dialogCount];
        for (int i = 0; i < dialogCount; i++)
        {
            GameObject dlg = Instantiate(dialogObjectList[i]);
            dlg.transform.SetParent(transform);
            dlg.transform.localPosition = Vector3.zero;
            dlg.transform.localScale    = Vector3.one;
            // Each prefab needs a BaseDialog component. Init caches its Canvas so that
            // SetActiveDialog can start every instance hidden.
            dialogList[i]               = dlg.GetComponent<BaseDialog>();
            dialogList[i].Init();
            dialogList[i].SetActiveDialog(false);
        }
    }

    public BaseDialog SpawmDialog(DialogIndex dialogID)
    {
        int            dialogCount  = dialogList.Length;
        for (int i = 0; i < dialogCount; i++)
        {
            // The first matching instance is shown and returned; the result is null when no
            // instance has this ID.
            if (dialogList[i].dialogID == dialogID)
            {
                dialogList[i].SetActiveDialog(true);
                return dialogList[i];
            }
        }
        return null;
    }

    public void DespawnDialog(DialogIndex dialogID)
    {
        int dialogCount = dialogList.Length;
        for (int i = 0; i < dialogCount; i++)
        {
            // Unlike SpawmDialog, this does not stop at the first match, so every instance with
            // the ID is hidden.
            if (dialogList[i].dialogID == dialogID)
            {
                dialogList[i].SetActiveDialog(false);
            }
        }
    }
}
