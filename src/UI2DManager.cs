/*
 * Singleton for the 2D world-space UI. ShowUI activates one root in UIList and hides the rest. The
 * other methods set SpriteRenderer sprites by looking names up in one character atlas.
 */
using UnityEngine;
using UnityEngine.U2D;

public class UI2DManager : SingletonMono<UI2DManager> {

    [SerializeField]
    private Camera main_cam;
    [SerializeField]
    private SpriteAtlas characterAtlas;
    [SerializeField]
    private SpriteRenderer arcadeChoose;
    [SerializeField]
    private SpriteRenderer versusPlayer1;
    [SerializeField]
    private SpriteRenderer versusPlayer2;
    [SerializeField]
    private SpriteRenderer unlockWarrior;

    [SerializeField]
    private GameObject[]    UIList;

    /// <summary>
    /// Values index UIList, so the UIList order must follow this enum order: MENU is 0 and TUTORIAL
    /// is 6.
    /// </summary>
    public enum UI2D
    {
        MENU,
        ARCADE,
        VERSUS,
        BOSSMODE,
        TOURNAMENT,
        UNLOCK,
        TUTORIAL
    }

    public void ShowUI(UI2D ui)
    {
        int UICount = UIList.Length;
        int UIIndex = (int)ui;
        for (int i = 0; i < UICount; i++)
        {
            // An enum value beyond UIList's length leaves every entry hidden.
            UIList[i].SetActive(i == UIIndex);
        }
    }

    public void ShowArcadePlayerChoose(string sprName)
    {
        // Sprites are looked up by name in characterAtlas.
        arcadeChoose.sprite = characterAtlas.GetSprite(sprName);
    }

    public void ShowVersusPlayer1Choose(string sprName)
    {
        versusPlayer1.sprite = characterAtlas.GetSprite(sprName);
    }

    public void ShowVersusPlayer2Choose(string sprName)
    {
        versusPlayer2.sprite = characterAtlas.GetSprite(sprName);
    }

    public void ShowUnlockWarrior(string sprName)
    {
        unlockWarrior.sprite = characterAtlas.GetSprite(sprName);
    }
}
