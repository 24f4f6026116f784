/*
 * Toggles a shop entry's markers: the lock icon shows only while the entry is locked, and CHOOSED
 * shows while it is chosen. warriorIndex is set from code and hidden in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A warrior in the shop list.
/// </summary>
public class ShopItem : MonoBehaviour
{
    public Image WARRIOR_AVATAR;
    public Button BTN_UNLOCK;
    public GameObject LOCK_ICON;
    public GameObject CHOOSED;
    [HideInInspector] public int warriorIndex;

    public void SetUnlocked(bool isUnlocked)
    {
        LOCK_ICON.SetActive(!isUnlocked);
    }

    public void SetChoosed(bool isChoosed)
    {
        CHOOSED.SetActive(isChoosed);
    }
}
