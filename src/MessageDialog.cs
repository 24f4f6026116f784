using UnityEngine.UI;

/// <summary>
/// A message with an OK button.
/// </summary>
public class MessageDialog : BaseDialog
{
    public Text LBL_MESSAGE;

    public override void Setup(DialogParams dialogParams)
    {
        LBL_MESSAGE.text = ((MessageDialogParams)dialogParams).msg;
    }

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide(this);
    }
}
