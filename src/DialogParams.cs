/* --- DialogParams ---
 * Tham số đầu vào mở form dialog -> Tham số truyền vào phải kế thừa DialogParams
 * Để truyền theo kiểu hàm hàm
 */
public class DialogParams
{
    // base params for all dialogs
}
