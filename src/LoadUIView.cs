/*
 * Overlay for view transitions. StartoadView activates it, fades it in over 0.3s and then runs the
 * optional callback. EndLoadView fades it out, runs the callback and deactivates it.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class LoadUIView : MonoBehaviour
{
    public CanvasGroup canv;

    public void StartoadView(Action _callback = null)
    {
        this.gameObject.SetActive(true);
        canv.DOFade(1, 0.3f).OnComplete(delegate
        {
            if (_callback != null)
            {
                _callback();
            }
        });
    }

    public void EndLoadView(Action _callback = null)
    {
        canv.DOFade(0, 0.3f).OnComplete(delegate
        {
            if (_callback != null)
            {
                _callback();
            }
            // The callback runs before deactivation, so it still sees the overlay active.
            this.gameObject.SetActive(false);
        });
    }
}
