using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A map in the versus list.
/// </summary>
public class StageItem : MonoBehaviour
{
    public Image IMG_MAP;
    public Button BTN_CHOOSE;
    public GameObject CHOOSED;

    public void InitItem(Sprite image)
    {
        IMG_MAP.sprite = image;
    }

    public void SetChoosed(bool isChoosed)
    {
        CHOOSED.SetActive(isChoosed);
    }
}
