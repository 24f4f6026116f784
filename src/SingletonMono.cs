using UnityEngine;

/// <summary>
/// One live instance per type, reached through I. A second instance destroys its own GameObject.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : SingletonMono<T>
{
    public static T I { get; private set; }

    protected virtual void Awake()
    {
        if (I != null && I != this)
        {
            Destroy(gameObject);
            return;
        }
        I = (T)this;
    }
}
