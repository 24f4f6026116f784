/*
 * Base component that fetches its Transform on first access and reuses that stored reference
 * afterward.
 */
using UnityEngine;

public class CachedMonoBehaviour : MonoBehaviour
{
    private Transform _cachedTransform;

    public Transform transform_
    {
        get
        {
            if (_cachedTransform == null)
            {
                _cachedTransform = GetComponent<Transform>();
            }

            return _cachedTransform;
        }
    }
}
