using UnityEngine;

/// <summary>
/// One screen of a view group. ViewManager shows it with Setup, then PreWalkIn, then WalkedIn.
/// </summary>
public class View : MonoBehaviour
{
    public ViewIndex viewID;

    public virtual void Setup(ViewParams viewParams)
    {
    }

    /// <summary>
    /// Runs before the view is on screen; false keeps WalkedIn from running.
    /// </summary>
    public virtual bool PreWalkIn()
    {
        return true;
    }

    public virtual void WalkedIn()
    {
    }
}
