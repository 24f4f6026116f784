/*
 * Runs in the intermediate empty scene. On Start it fades out the music and picks one of three
 * coroutines from GameManager's loadDirection. Each coroutine switches or clears UI views, forces
 * garbage collection and unloads unused assets, then loads the target scene asynchronously. It
 * yields a frame between steps so each step takes effect before the next. A direction matching
 * none of the three starts nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadEmptySceneHandle : MonoBehaviour
{
    private void Start()
    {
        AudioManager.I.StopFadeMusic();
        if (GameManager.I.loadDirection == GameLoadDirection.MENU_TO_INGAME)
        {
            StartCoroutine(DoLoadNewInGame());
        }
        else if (GameManager.I.loadDirection == GameLoadDirection.INGAME_TO_INGAME)
        {
            StartCoroutine(DoReloadInGame());
        }
        else if (GameManager.I.loadDirection == GameLoadDirection.INGAME_TO_MENU)
        {
            StartCoroutine(DoLoadMenuScene());
        }
    }

    private IEnumerator DoLoadNewInGame()
    {
        // Waits for the in-game view group to finish switching before selecting the empty view
        // from it.
        yield return StartCoroutine(ViewManager.I.DoSwitchViewGroup(ViewGroupIndex.InGameViewGroup));
        yield return null;
        ViewManager.SwitchView(ViewIndex.EmptyView);
        yield return null;
        GC.Collect();
        yield return null;
        Resources.UnloadUnusedAssets();
        yield return null;
        AsyncOperation async = SceneManager.LoadSceneAsync(SceneIndex.Battle);
        // Polls load progress once per frame until the async operation reports 1.
        while (async.progress < 1f)
        {
            yield return null;
        }
        yield return null;
    }

    private IEnumerator DoReloadInGame()
    {
        // Reloading keeps the current view group, so only the empty view is set.
        ViewManager.SwitchView(ViewIndex.EmptyView);
        yield return null;
        GC.Collect();
        yield return null;
        Resources.UnloadUnusedAssets();
        yield return null;
        AsyncOperation async = SceneManager.LoadSceneAsync(SceneIndex.Battle);
        while (async.progress < 1f)
        {
            yield return null;
        }
        yield return null;
    }

    private IEnumerator DoLoadMenuScene()
    {
        // Switches back to the main view group before loading the menu scene.
        yield return StartCoroutine(ViewManager.I.DoSwitchViewGroup(ViewGroupIndex.MainViewGroup));
        yield return null;
        GC.Collect();
        yield return null;
        Resources.UnloadUnusedAssets();
        yield return null;
        AsyncOperation async = SceneManager.LoadSceneAsync(SceneIndex.MainScene);
        while (async.progress < 1f)
        {
            yield return null;
        }
        yield return null;
    }
}
