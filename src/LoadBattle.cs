/*
 * Overlay for entering battle: after a 0.3s fade to opaque it loads the empty scene and then calls
 * the callback. HideLoadBattle fades it out and deactivates it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadBattle : MonoBehaviour
{
    public CanvasGroup canv;

    public void EnterBattle(Action _callback)
    {
        this.gameObject.SetActive(true);
        canv.DOFade(1, 0.3f).OnComplete(delegate
        {
            SceneManager.LoadScene(SceneIndex.EmptyScene);
            // Invoked without a null check, so a callback must be supplied.
            _callback();
        });
    }

    public void HideLoadBattle()
    {
        canv.DOFade(0, 0.3f).OnComplete(delegate
        {
            this.gameObject.SetActive(false);
        });
    }
}
