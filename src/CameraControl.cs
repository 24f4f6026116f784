/*
 * In Update, the camera centers on the focused target, or on the midpoint of both fighters when
 * none is set. It adds a random offset while a shake lasts and keeps its own z. ShowTarget and
 * ShowAll switch framing through the target, rotation and orthographic size, and the shake methods
 * only set what Update counts down.
 */
using UnityEngine;

/// <summary>
/// The fight camera: it follows both fighters, or focuses on one, and shakes.
/// </summary>
public class CameraControl : MonoBehaviour
{
    public float allSize = 200;
    public float targetSize = 120;

    private Camera _cam;
    private Transform _target;
    private float _shakeTime;
    private float _shakePower;

    void Awake()
    {
        _cam = GetComponent<Camera>();
    }

    /// <summary>
    /// Focuses on the target, turned as it is.
    /// </summary>
    public void ShowTarget(Transform target, Quaternion rotation)
    {
        _target = target;
        transform.rotation = rotation;
        _cam.orthographicSize = targetSize;
    }

    public void ShowAll()
    {
        _target = null;
        transform.rotation = Quaternion.identity;
        _cam.orthographicSize = allSize;
    }

    public void ShakeShort()
    {
        Shake(0.2f, 4f);
    }

    public void ShakeNormal()
    {
        Shake(0.5f, 2f);
    }

    public void ShowEndGameP1()
    {
        ShowTarget(SingletonMono<InGameManager>.I.player.cacheTrans, Quaternion.identity);
    }

    public void ShowEndGameP2()
    {
        ShowTarget(SingletonMono<InGameManager>.I.npc.cacheTrans, Quaternion.identity);
    }

    private void Shake(float time, float power)
    {
        _shakeTime = time;
        _shakePower = power;
    }

    void Update()
    {
        InGameManager game = SingletonMono<InGameManager>.I;
        // Nothing moves until both fighters exist.
        if (game.player == null || game.npc == null)
        {
            return;
        }
        // With fighters at x 0 and x 100 and no target, the camera centers on x 50.
        Vector3 position = _target != null ? _target.position : (game.player.transform.position + game.npc.transform.position) / 2;
        if (_shakeTime > 0)
        {
            _shakeTime -= Time.deltaTime;
            // Each shaking frame picks a fresh offset on both axes, up to the power, for example
            // up to 4 units during a short shake.
            position += new Vector3(Random.Range(-_shakePower, _shakePower), Random.Range(-_shakePower, _shakePower), 0);
        }
        position.z = transform.position.z;
        transform.position = position;
    }
}
