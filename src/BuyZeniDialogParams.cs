using UnityEngine;

/* --- BuyZeniDialogParams ---
 * Tham số yêu cầu mở BuyZeniDialog
 * [field] zeni: số lượng zeniKou sẽ mua
 */
public class BuyZeniDialogParams : DialogParams
{
    /// <summary>
    /// Amount to buy. It is not checked here.
    /// </summary>
    public int             zeni;
}
