/*
 * Follows a target along z only, keeping the camera's starting x and y plus an offset, and smooths
 * the move with Lerp in LateUpdate. Zoom and UnZoom swap the offset and slow or restore the follow
 * speed. Shake hands off to CameraShake.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public static CameraController instance;
    Camera cam;
    public Transform target;
    float defaultX, defaultY;
    public float followSmooth = 5;
    public Vector3 addition;
    /// <summary>
    /// Working copy of addition: Zoom overwrites its y and z, and UnZoom restores them from
    /// addition, leaving x untouched.
    /// </summary>
    private Vector3 _addition;
    CameraShake shaker;

    public float sizeMultiplier;
    public float sizeMax;
    void Awake()
    {
        instance = this;
        shaker = GetComponent<CameraShake>();
        _addition = addition;
    }

    void Start()
    {
        cam = GetComponent<Camera>();
        defaultY = transform.position.y;
        defaultX = transform.position.x;
    }

    public void SetTarget(Transform t)
    {
        target = t;
    }

    public void Zoom()
    {
        // Zoom divides by 3 and UnZoom multiplies by 3, so only paired calls restore followSmooth:
        // 5 becomes about 1.67 and then 5 again.
        followSmooth /= 3;
        _addition.y = -13;
        _addition.z = -13;
    }

    public void UnZoom()
    {
        followSmooth *= 3;
        _addition.y = addition.y;
        _addition.z = addition.z;
    }
    void LateUpdate()
    {
        if (!target)
            return;

        Vector3 to = new Vector3(defaultX, defaultY, target.position.z) + _addition;
        // Each frame closes deltaTime*followSmooth of the remaining gap; at 60 fps with
        // followSmooth 5 that is about 8% per frame.
        transform.position = Vector3.Lerp(transform.position, to, Time.deltaTime * followSmooth);
    }

    public void Shake()
    {
        shaker.ShakeCamera();
    }
}
