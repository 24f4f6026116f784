/*
 * Loads a view group prefab from Resources at UI/ plus the group index under this object, gathers
 * every View in it and hides them all, so that one view at a time can then be shown. _SwitchView
 * hides the view shown before and activates the match. It then runs Setup, then PreWalkIn, and
 * WalkedIn only if PreWalkIn returns true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one view at a time out of the current view group, which it loads from UI/&lt;group&gt;.
/// </summary>
public class ViewManager : SingletonMono<ViewManager>
{
    private GameObject _viewGroup;
    private readonly List<View> _views = new List<View>();
    private View _currentView;

    public IEnumerator DoSwitchViewGroup(ViewGroupIndex groupIndex)
    {
        if (_viewGroup != null)
        {
            Destroy(_viewGroup);
        }
        _views.Clear();
        _currentView = null;
        // Unity destroys the old group only at the end of the frame, so this wait lets it go
        // before the new one is made.
        yield return null;
        _viewGroup = Instantiate(Resources.Load<GameObject>("UI/" + groupIndex));
        _viewGroup.transform.SetParent(transform, false);
        // Passing true also finds views whose objects start inactive.
        _views.AddRange(_viewGroup.GetComponentsInChildren<View>(true));
        foreach (View view in _views)
        {
            view.gameObject.SetActive(false);
        }
        yield return null;
    }

    public static void SwitchView(ViewIndex viewIndex, ViewParams viewParams = null)
    {
        I._SwitchView(viewIndex, viewParams);
    }

    /// <summary>
    /// Goes back to the empty view, then shows viewIndex.
    /// </summary>
    public static void BackEmptyWithView(ViewIndex viewIndex)
    {
        SwitchView(ViewIndex.EmptyView);
        SwitchView(viewIndex);
    }

    private void _SwitchView(ViewIndex viewIndex, ViewParams viewParams)
    {
        View view = _views.Find(v => v.viewID == viewIndex);
        if (view == null)
        {
            Debug.LogError("View not found " + viewIndex);
            return;
        }
        if (_currentView != null)
        {
            _currentView.gameObject.SetActive(false);
        }
        _currentView = view;
        view.gameObject.SetActive(true);
        view.Setup(viewParams);
        if (view.PreWalkIn())
        {
            view.WalkedIn();
        }
    }
}
