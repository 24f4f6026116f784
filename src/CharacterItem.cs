using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A warrior in the versus list: its avatar, its lock and price, and the P1 or P2 mark.
/// </summary>
public class CharacterItem : MonoBehaviour
{
    public Image IMG_AVATAR;
    public Button BTN_CHOOSE;
    public GameObject LOCK_ICON;
    public GameObject UNLOCK_GROUP;
    public Text LBL_PRICE;
    public GameObject P1_CHOOSED;
    public GameObject P2_CHOOSED;

    public void InitItem(Sprite avatar)
    {
        IMG_AVATAR.sprite = avatar;
    }

    /// <summary>
    /// A locked warrior shows its lock, and its price when it can be unlocked now.
    /// </summary>
    public void ShowData(bool isUnlock, bool showUnlock, int unlock_power)
    {
        LOCK_ICON.SetActive(!isUnlock);
        UNLOCK_GROUP.SetActive(showUnlock);
        LBL_PRICE.text = string.Format("x{0}", unlock_power);
    }

    public void ResetChoosed()
    {
        P1_CHOOSED.SetActive(false);
        P2_CHOOSED.SetActive(false);
    }

    public void SetChoosed(bool isChoosed, bool isP1Choosed)
    {
        (isP1Choosed ? P1_CHOOSED : P2_CHOOSED).SetActive(isChoosed);
    }
}
