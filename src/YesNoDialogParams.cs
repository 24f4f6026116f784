using System;
using UnityEngine;

/* --- YesNoDialogParams ---
 * Tham số yêu cầu mở YesNoDialog
 * [field] title: Chuỗi title hiện lên
 * [field] msg: Chuỗi message hiện lên
 * [field] _callback: callback nhận giá trị bool (true khi Yes, false là No)
 */
public class YesNoDialogParams : DialogParams
{
    public string title;
    public string msg;
    /// <summary>
    /// Receives true for Yes and false for No.
    /// </summary>
    public Action<bool> _callback;

    public YesNoDialogParams(string _title, string _msg, Action<bool> callback)
    {
        title = _title;
        msg = _msg;
        _callback = callback;
    }

    public void myExit()
    {
    }
}
