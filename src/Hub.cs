/*
 * Per-player HUD panel that sets the avatar sprite by name from an atlas, the HP text and fill
 * bar, and the ki percentage text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;


public class Hub : MonoBehaviour {
    [SerializeField]
    private Image IMG_AVATAR;
    [SerializeField]
    private Image IMG_HP;
    [SerializeField]
    private Text TXT_HP;
    [SerializeField]
    private Text TXT_KI;

    [SerializeField]
    private SpriteAtlas avatarPack;

    public void SetAvatar(string image)
    {
        IMG_AVATAR.sprite = avatarPack.GetSprite(image);
    }

    public void SetHp(int currentHp, int maxHp)
    {
        TXT_HP.text = string.Format("{0}/{1}", currentHp, maxHp);
        // The float cast avoids integer division: 30 of 120 gives a fill of 0.25.
        IMG_HP.fillAmount = (float)currentHp / maxHp;
    }
    public void SetKi(float ki_)
    {
        // Ki is truncated, so 99.9 shows as 99%.
        TXT_KI.text = string.Format("{0}%", (int)ki_);
    }
}
