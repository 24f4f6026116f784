/*
 * Singleton that shows and hides dialogs as a stack. DoInitalize must run first: it creates the
 * stack and loads the dialog group prefab from Resources, whose InitDialogs prepares hidden
 * instances. Show activates the matching instance, passes it the params, pushes it and makes it
 * current, then calls its WalkIn. Hide works only on the current dialog: it walks out, is removed
 * and deactivated, and has its listed textures unloaded. The new top of the stack then becomes
 * current and walks in, and the optional callback runs last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DialogManager : SingletonMono<DialogManager>
{
    /// <summary>
    /// Dialogs in show order; after a hide, the last entry becomes currentDialog.
    /// </summary>
    List<BaseDialog>    dialogStack;
    BaseDialog          currentDialog;

    DialogGroup         _dialogGroup;

    public IEnumerator DoInitalize()
    {
        dialogStack                 = new List<BaseDialog>();
        currentDialog               = null;
        yield return null;
        
        // load dialog group
        string path = "UI/MainDialogGroup";
        GameObject go               = Instantiate(Resources.Load(path, typeof(GameObject))) as GameObject;
        go.transform.SetParent(this.transform);
        go.transform.localPosition  = Vector3.zero;
        go.transform.localScale     = Vector3.one;
        _dialogGroup                = go.GetComponent<DialogGroup>();
        _dialogGroup.InitDialogs();

        yield return null;
    }

    public static void Show(DialogIndex dialogID)
    {
        Show(dialogID, null);
    }

    /* -- Show dialog --
     * dialogID: id of Dialog to show.
     * params: optional parameters for the dialog.
     */
    public static void Show(DialogIndex dialogID, DialogParams @params)
    {
        I._Show(dialogID, @params);
    }

    void _Show(DialogIndex dialogID, DialogParams @params)
    {
        // Instances are reused, so showing the same ID twice pushes the same object twice.
        BaseDialog dialog   = _dialogGroup.SpawmDialog(dialogID);
        if (dialog == null)
        {
            Debug.LogError("Dialog prefab not found " + dialogID);
            return;
        }
        dialog.Setup(@params);
        dialogStack.Add(dialog);
        currentDialog       = dialog;
        // Started by name, so this string must match the coroutine method name.
        StartCoroutine("ExecuteWalkIn");
    }

    /* -- Hide dialog --
    * dialog: the dialog to hide; overloads without it hide the current dialog
    */
    public static void Hide()
    {
        HideAndRun(I.currentDialog, null);
    }

    public static void Hide(BaseDialog dialog)
    {
        HideAndRun(dialog, null);
    }

    public static void Hide(Action callback)
    {
        HideAndRun(I.currentDialog, callback);
    }

    public static void HideAndRun(BaseDialog dialog, Action callback)
    {
        I._Hide(dialog, callback);
    }

    void _Hide(BaseDialog dialog, Action callback)
    {
        if (dialog == null)
        {
            return;
        }

        // dialog truyen sai, verify?
        if (dialog != currentDialog)
        {
            Debug.LogError("[DialogManager] Hide wrong dialog!!!");
            Debug.LogError("Current dialog: " + (currentDialog != null ? currentDialog.dialogID : DialogIndex.NONE));
            Debug.LogError("Hide dialog: " + dialog.dialogID);
            return;
        }

        // walkout
        StartCoroutine(ExecuteWalkOut());

        dialogStack.Remove(dialog);

        _dialogGroup.DespawnDialog(dialog.dialogID);
        // At this point currentDialog is still the dialog being hidden, since the identity check
        // above passed.
        if (currentDialog != null)
        {
            int texturesUnloadCount = currentDialog.texturesUnloadWhenDestroy.Count;
            for (int i = 0; i < texturesUnloadCount; i++)
            {
                if (currentDialog.texturesUnloadWhenDestroy[i] != null)
                {
                    // note: texture can be set null from another class in destroy phrase.
                    Resources.UnloadAsset(currentDialog.texturesUnloadWhenDestroy[i]);
                }
            }
        }
        Resources.UnloadUnusedAssets();

        // The previous dialog is restored and walks in before the callback runs.
        if (dialogStack.Count > 0)
        {
            currentDialog = dialogStack[dialogStack.Count - 1];
            StartCoroutine("ExecuteWalkIn");
        }
        if (callback != null)
        {
            callback();
        }
    }

    // corrountines for walkin and walkout
    IEnumerator ExecuteWalkIn()
    {
        if (currentDialog != null)
        {
            currentDialog.WalkIn();
        }
        yield break;
    }

    IEnumerator ExecuteWalkOut()
    {
        if (currentDialog != null)
        {
            currentDialog.WalkOut();
        }
        yield break;
    }
}
