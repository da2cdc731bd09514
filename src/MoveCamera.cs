using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Moves the main camera to focus on a point, easing its position and size over the given time, and
/// under the player's fingers: one finger pans, two pinch to zoom between the closest focus and the
/// scene's whole island.
/// </summary>
public class MoveCamera : MonoBehaviour
{
    public float targetSize = 5f;
    const float MinSize = 3.4f;

    private float _MaxSize;
    private bool _OverUI;

    private Vector3 _From;
    private Vector3 _To;
    private float _FromSize;
    private float _Duration;
    private float _Elapsed;
    private bool _Moving;

    public void CameraFocus(GameObject target, float size, float duration)
    {
        CameraFocus((Vector2)target.transform.position, size, duration);
    }

    public void CameraFocus(Vector2 target, float size, float duration)
    {
        _From = transform.position;
        _To = new Vector3(target.x, target.y, transform.position.z);
        _FromSize = GetComponent<Camera>().orthographicSize;
        targetSize = size;
        _Duration = Mathf.Max(0.01f, duration);
        _Elapsed = 0;
        _Moving = true;
    }

    void Awake()
    {
        _MaxSize = GetComponent<Camera>().orthographicSize;
    }

    void Update()
    {
        Touch[] touches = Input.touches;
        // A gesture that begins over the UI moves nothing until every finger lifts.
        _OverUI = touches.Length > 0 && (_OverUI || System.Array.Exists(touches, t => t.phase == TouchPhase.Began && EventSystem.current.IsPointerOverGameObject(t.fingerId)));
        if (!_Moving)
        {
            if (!_OverUI)
                FollowFingers(GetComponent<Camera>(), touches);
            return;
        }
        _Elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(_Elapsed / _Duration);
        transform.position = _From + (_To - _From) * t;
        GetComponent<Camera>().orthographicSize = _FromSize + (targetSize - _FromSize) * t;
        _Moving = t < 1;
    }

    /// <summary>Keeps the world point under one finger, or under the middle of two, as they move; two also zoom.</summary>
    void FollowFingers(Camera camera, Touch[] touches)
    {
        if (touches.Length == 0)
            return;
        Vector2 from = touches[0].position - touches[0].deltaPosition, to = touches[0].position;
        float scale = 1;
        if (touches.Length >= 2)
        {
            Vector2 from2 = touches[1].position - touches[1].deltaPosition;
            scale = Vector2.Distance(from, from2) / Mathf.Max(1, Vector2.Distance(to, touches[1].position));
            from = (from + from2) / 2;
            to = (to + touches[1].position) / 2;
        }
        Vector3 anchor = camera.ScreenToWorldPoint(from);
        targetSize = camera.orthographicSize = Mathf.Clamp(camera.orthographicSize * scale, MinSize, _MaxSize);
        transform.position += anchor - camera.ScreenToWorldPoint(to);
    }
}
