using UnityEngine;

/* --- MessageDialogParams ---
 * Tham số yêu cầu mở MessageDialog
 * [field] msg: Chuỗi message hiện lên
 */
public class MessageDialogParams : DialogParams
{
    public string msg;

    public MessageDialogParams(string _msg)
    {
        msg = _msg;
    }
}
