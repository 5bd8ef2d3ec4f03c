using UnityEngine;

// The level's camera: a sideways touch move turns it around its target, or around the whole level.
public class CameraClass : MonoBehaviour
{
    static CameraClass _camera;
    const float DEGREES_PER_PIXEL = 0.3f;

    Transform _target;
    Transform _level;
    bool _stopped;
    bool _turning;

    void Awake()
    {
        _camera = this;
        _level = ((LevelGame)FindObjectOfType(typeof(LevelGame))).transform;
    }

    static public void Deactivate() { _camera._stopped = true; }
    static public void SetTarget(Transform target) { _camera._target = target; }
    static public bool CanClickMenuItem() { return !_camera._stopped && !_camera._turning; }

    // The camera keeps its height and its distance from the centre and moves round it.
    static public void UpdateCam()
    {
        _camera._turning = false;
        if (_camera._stopped || !GameMenu.CanCameraUpdate() || Input.touchCount != 1) return;
        Touch touch = Input.GetTouch(0);
        if (touch.phase != TouchPhase.Moved || touch.deltaPosition.x == 0) return;
        _camera._turning = true;

        float angle = touch.deltaPosition.x * DEGREES_PER_PIXEL / Mathf.Rad2Deg;
        Vector3 center = (_camera._target ? _camera._target : _camera._level).position;
        Vector3 position = _camera.transform.position;
        float dx = position.x - center.x, dz = position.z - center.z;
        _camera.transform.position = new Vector3(center.x + dx * Mathf.Cos(angle) - dz * Mathf.Sin(angle), position.y, center.z + dx * Mathf.Sin(angle) + dz * Mathf.Cos(angle));
    }
}
