/*
 * Base for every dialog: Init caches the Canvas, and SetActiveDialog then shows or hides the
 * dialog by toggling that Canvas. Setup, WalkIn and WalkOut are empty hooks for subclasses.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseDialog : CachedMonoBehaviour
{
    public DialogIndex      dialogID;

    public List<Texture2D>  texturesUnloadWhenDestroy;
    Canvas _canv;

    public void Init()
    {
        _canv                   = GetComponent<Canvas>();
    }

    public virtual void Setup(DialogParams dialogParams)
    {
    }

    public virtual void WalkIn()
    {
    }

    public virtual void WalkOut()
    {
    }

    /// <summary>
    /// Init must run first, because _canv is only assigned there.
    /// </summary>
    public virtual void SetActiveDialog(bool isActive)
    {
        _canv.enabled           = isActive;
    }
}
