/*
 * Singleton battle overlay that plays the timed ready, fight, win and lose banners as coroutines
 * and runs the end-of-fight sequence. ActEndFight hides the pause button and starts a camera
 * sequence. When the player wins, that sequence shows P2 first; otherwise it shows P1 first. It
 * then waits until startShowDeadOne is set elsewhere, waits 3 seconds, shows the other side for 3
 * seconds, and switches to the reward view. Banners use DOTween scale tweens and fixed
 * WaitForSeconds delays.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InGameGUI : SingletonMono<InGameGUI>
{
    public Hub              p1Hub;
    public Hub              p2Hub;
    public Transform        readyImg;
    public Transform        fightImg;
    public Transform        winImg;
    public Transform        loseImg;
    public GameObject       pauseBtn;
    public PowerBar         powerBar;

    [HideInInspector]
    public bool             startShowDeadOne    = false;

    // các FX show lên 
    public void ExcuteReadyFX()
    {
        StartCoroutine(ReadyFX());
    }

    IEnumerator ReadyFX()
    {
        // Grows over 0.2s and holds. It then shrinks over 0.2s and is deactivated after the 0.5s
        // wait, once the shrink has finished.
        readyImg.DOScale(1f, 0.2f);
        yield return new WaitForSeconds(1f);
        readyImg.DOScale(0f, 0.2f);
        yield return new WaitForSeconds(0.5f);
        readyImg.gameObject.SetActive(false);
    }

    public void ExcuteFightFX()
    {
        StartCoroutine(FightFX());
    }
    IEnumerator FightFX()
    {
        fightImg.DOScale(1f, 0.2f);
        yield return new WaitForSeconds(1f);
        // Unlike the ready banner, the fight banner is deactivated without shrinking back.
        fightImg.gameObject.SetActive(false);
    }

    public void ExcuteWinFX()
    {
        StartCoroutine(WinFX());
    }
    IEnumerator WinFX()
    {
        // The banner appears after a fixed 2s delay.
        yield return new WaitForSeconds(2f);
        winImg.gameObject.SetActive(true);
    }

    public void ExcuteLoseFX()
    {
        StartCoroutine(LoseFX());
    }

    IEnumerator LoseFX()
    {
        yield return new WaitForSeconds(2f);
        loseImg.gameObject.SetActive(true);
    }

    public void OnPause()
    {
        AudioManager.I.PlaySound(MenuSoundIndex.CLICK);
        ViewManager.SwitchView(ViewIndex.PauseView);
    }

    // act 

    public void HideAll()
    {
        // Only the win and lose banners are reset here; ready and fight deactivate themselves.
        loseImg.gameObject.SetActive(false);
        winImg.gameObject.SetActive(false);
    }

    public void ActEndFight(bool isPlayerWin)
    {
        startShowDeadOne        = false;
        pauseBtn.SetActive(false);
        if (isPlayerWin)
        {
            StartCoroutine(ActPlayerWin());
        }
        else
        {
            StartCoroutine(ActNPCWin());
        }
    }

    IEnumerator ActPlayerWin()
    {
        
        InGameManager.I.camControl.ShowEndGameP2();
        // Polls once per frame until startShowDeadOne becomes true.
        while (!startShowDeadOne)
        {
            yield return null;
        }
        yield return new WaitForSeconds(3f);
        
        InGameManager.I.camControl.ShowEndGameP1();
        yield return new WaitForSeconds(3f);

        ViewManager.SwitchView(ViewIndex.RewardView);
    }

    IEnumerator ActNPCWin()
    {
        InGameManager.I.camControl.ShowEndGameP1();
        while (!startShowDeadOne)
        {
            yield return null;
        }
        yield return new WaitForSeconds(3f);

        InGameManager.I.camControl.ShowEndGameP2();
        yield return new WaitForSeconds(3f);

        ViewManager.SwitchView(ViewIndex.RewardView);
    }
}
