using UnityEngine;

/// <summary>
/// A fight object that can be paused: Update runs _Update only while it is not paused.
/// </summary>
public class BaseObject : MonoBehaviour
{
    public bool canBePause = true;
    protected bool _isPause;

    void Update()
    {
        if (!_isPause)
        {
            _Update();
        }
    }

    protected virtual void _Update()
    {
    }

    protected virtual void OnPauseGame(bool isPause)
    {
        _isPause = isPause;
    }
}
