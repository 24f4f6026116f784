using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slot of the tournament bracket.
/// </summary>
public class TournamentItem : MonoBehaviour
{
    public Image IMG_AVATAR;
    /// <summary>
    /// Shown over a fighter that is out.
    /// </summary>
    public GameObject LOSE_MARK;
    public GameObject PLAYER_MARK;

    public void SetData(Sprite avatar, bool isMatching, bool isPlayer)
    {
        gameObject.SetActive(true);
        IMG_AVATAR.sprite = avatar;
        LOSE_MARK.SetActive(isMatching);
        PLAYER_MARK.SetActive(isPlayer);
    }

    public void SetUnknow(Sprite avatar)
    {
        SetData(avatar, false, false);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
