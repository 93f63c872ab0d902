/*
 * Orbits a camera rig around a target from touch input. A two-finger pinch slides the camera along
 * its local z between zoom limits, and a one-finger horizontal drag turns the rig about its
 * vertical axis. Update runs zoom before rotation each frame, but they never act together, since
 * one needs exactly two touches and the other exactly one. Rotation accumulates a target angle and
 * eases the rig and pivot toward it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraTransition : MonoBehaviour
{
    /// <summary>
    /// These are local z values of the camera and both are negative, so -4 is the nearest point and
    /// -8 the farthest.
    /// </summary>
    [SerializeField] private float _minZoom = -4;
    [SerializeField] private float _maxZoom = -8;

    public Transform LookObject;
    public Transform MPivot;
    public Camera MainCamera;

    private bool _inTransition;
    private int _currentIndex;
    private int _oldIndex;
    private float _lerpTime;
    private float _mLookAngle;
    private float _mTiltAngle;

    private Vector3 _mPivotEulers;
    private Quaternion _mPivotTargetRot;
    private Quaternion _mTransformTargetRot;

    private bool _rotating;
    private Vector2 lastPosition;
    private Vector2 newPosition;

    private float m_TurnSpeed = 2.5f;
    private float m_TiltMax = 10f;
    private float m_TiltMin = 10f;

    private float _tiltMax = -150;
    private float _tiltMin = 200;

    private float _mTurnSmoothing = 4f;

    // Use this for initialization
    private void Start()
    {
        transform.position = LookObject.position;
    }

    private void GoZoom(bool zoomIn)
    {
        if (zoomIn)
        {
            // The limit is checked before the 5 units-per-second step, so the camera can pass -4
            // by up to one frame's step.
            if (MainCamera.transform.localPosition.z < _minZoom)
                MainCamera.transform.localPosition += new Vector3(0f, 0f, 5 * Time.deltaTime);
        }
        else
        {
            if (MainCamera.transform.localPosition.z > _maxZoom)
                MainCamera.transform.localPosition -= new Vector3(0f, 0f, 5 * Time.deltaTime);
        }
    }

    void ProcessZoom()
    {
        if (Input.touchCount != 2) return;
        // Only the first touch's phase decides whether the pinch is processed.
        switch (Input.GetTouch(0).phase)
        {
            case TouchPhase.Began:
                break;
            case TouchPhase.Moved:
                Touch firstFinger = Input.GetTouch(0);
                Touch secondFinger = Input.GetTouch(1);

                // Subtracting each touch's delta rebuilds its position from the previous frame,
                // which gives the earlier finger spacing.
                Vector2 last1 = firstFinger.position - firstFinger.deltaPosition;
                Vector2 last2 = secondFinger.position - secondFinger.deltaPosition;

                float lastMagnitude = (last1 - last2).magnitude;
                float curMagnitude = (firstFinger.position - secondFinger.position).magnitude;
                float difference = lastMagnitude - curMagnitude;

                // Spacing that grows from 80 to 100 gives a difference of -20, so the camera zooms
                // in; shrinking spacing zooms out.
                GoZoom(difference < 0);

                break;
            case TouchPhase.Stationary:
                break;
            case TouchPhase.Ended:
                break;
        }
    }

    public void HandleRotationMovement()
    {
        float turnX = 0;
        float turnY = 0;

        if (Input.touchCount != 1)
        {
            return;
        }

        switch (Input.GetTouch(0).phase)
        {
            case TouchPhase.Began:
                // A touch that begins over UI, or while a UI object is selected, never sets
                // _rotating, so dragging on buttons does not turn the camera.
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) || EventSystem.current.currentSelectedGameObject != null)
                    return;

                _rotating = true;
                return;
            case TouchPhase.Moved:
                // Only the sign of the horizontal drag is used, so each moving frame turns the
                // target by 2.5 degrees whatever the drag speed.
                if (_rotating)
                    turnX = Input.GetTouch(0).deltaPosition.x < 0 ? -1 : Input.GetTouch(0).deltaPosition.x > 0 ? 1 : 0;
                break;
            case TouchPhase.Ended:
                if (_rotating)
                    _rotating = false;
                break;
        }

        // Easing only advances on frames with exactly one touch, because the method returns early
        // on any other count.
        _mLookAngle += turnX * m_TurnSpeed;
        _mTransformTargetRot = Quaternion.Euler(0f, _mLookAngle, 0f);

        _mTiltAngle -= turnY * m_TurnSpeed;

        // The tilt is held within -10 to 10 degrees, and the pivot keeps the other two angles
        // stored in _mPivotEulers.
        _mTiltAngle = Mathf.Clamp(_mTiltAngle, -m_TiltMin, m_TiltMax);
        _mPivotTargetRot = Quaternion.Euler(_mTiltAngle, _mPivotEulers.y, _mPivotEulers.z);

        // Eases toward the targets; with smoothing 4 and a 0.02 s frame, each call covers 8% of the
        // remaining angle.
        MPivot.localRotation = Quaternion.Slerp(MPivot.localRotation, _mPivotTargetRot, _mTurnSmoothing * Time.deltaTime);
        transform.localRotation = Quaternion.Slerp(transform.localRotation, _mTransformTargetRot, _mTurnSmoothing * Time.deltaTime);
    }

    /// <summary>
    /// Zoom runs before rotation, every frame so that no touch phase is missed.
    /// </summary>
    private void Update()
    {
        ProcessZoom();
        HandleRotationMovement();
    }
}
