/*
 * Overlay for menu scene loads. ShowBackground activates it, fades it in over 0.3s and then loads
 * the scene by build index asynchronously. HideBackground fades it out and deactivates it; nothing
 * here hides the overlay after loading.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMainMenu : MonoBehaviour
{
    public CanvasGroup canv;

    public void ShowBackground(int _insceneIndex)
    {
        this.gameObject.SetActive(true);
        canv.DOFade(1, 0.3f).OnComplete(delegate
        {
            StartCoroutine(LoadScene(_insceneIndex));
        });
    }

    public void HideBackground()
    {
        canv.DOFade(0, 0.3f).OnComplete(delegate
        {
            this.gameObject.SetActive(false);
        });
    }

    private IEnumerator LoadScene(int _index)
    {
        AsyncOperation _async   = SceneManager.LoadSceneAsync(_index);
        while (_async.progress < 1f)
        {
            yield return null;
        }
        yield return new WaitForSeconds(1f);
    }
}
