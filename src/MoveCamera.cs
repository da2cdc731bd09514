using UnityEngine;

/// <summary>
/// Moves the main camera to focus on a point, easing its position and size over the given time.
/// </summary>
public class MoveCamera : MonoBehaviour
{
    public float targetSize = 5f;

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

    void Update()
    {
        if (!_Moving)
            return;
        _Elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(_Elapsed / _Duration);
        transform.position = _From + (_To - _From) * t;
        GetComponent<Camera>().orthographicSize = _FromSize + (targetSize - _FromSize) * t;
        _Moving = t < 1;
    }
}
