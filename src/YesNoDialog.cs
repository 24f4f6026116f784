using UnityEngine.UI;

/// <summary>
/// A question with Yes and No; the callback of its parameters hears the answer.
/// </summary>
public class YesNoDialog : BaseDialog
{
    public Text LBL_TITLE;
    public Text LBL_MESSAGE;

    private YesNoDialogParams _params;

    public override void Setup(DialogParams dialogParams)
    {
        _params = (YesNoDialogParams)dialogParams;
        LBL_TITLE.text = _params.title;
        LBL_MESSAGE.text = _params.msg;
    }

    public void OnYes()
    {
        Answer(true);
    }

    public void OnNo()
    {
        Answer(false);
    }

    private void Answer(bool isYes)
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide(this);
        if (_params._callback != null)
        {
            _params._callback(isYes);
        }
    }
}
