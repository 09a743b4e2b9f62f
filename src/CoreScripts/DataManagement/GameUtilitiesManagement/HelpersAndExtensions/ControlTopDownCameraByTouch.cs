/*
 * Drives a top-down camera from touch or mouse input. One-finger or left-button drags pan it over
 * the world X/Z plane, pinches or the scroll wheel move it up and down, and short taps reach
 * listeners as single or double taps with their screen positions. Update picks the touch or the
 * mouse handlers by Input.touchSupported, then runs DoInertia every frame. Drag handlers write
 * _dragVelocity and MoveCamera applies it; after release, DoInertia keeps calling MoveCamera while
 * that velocity decays. Both tap paths share _tapCount, _secondTapTime and _firstTapPos, and every
 * pan and zoom is clamped to the Bounds arrays.
 */
using System;
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions
{
    public class ControlTopDownCameraByTouch : MonoBehaviour
    {
        /// <summary>
        /// Receives the stored screen position of a tap once the double-tap window passes without a
        /// matching second tap.
        /// </summary>
        public Action<Vector2> OnTapAction;
        /// <summary>
        /// Receives the screen position of a second tap that lands inside the window and less than
        /// one pixel from the stored position.
        /// </summary>
        public Action<Vector2> OnDoubleTapAction;

        [Header("Speed")][SerializeField] private float _panSpeed = 20f;
        [SerializeField] private float _zoomSpeedTouch = 0.1f;
        [SerializeField] private float _zoomSpeedMouse = 0.5f;

        /// <summary>
        /// Each bounds array is read as [min, max], with index 0 the lower clamp and index 1 the
        /// upper. BoundsY limits camera height, or orthographic size for orthographic cameras.
        /// </summary>
        [Header("Bounds")]
        [SerializeField] public float[] BoundsX = new[]
        {
            -10.0f,
            10.0f
        };
        [SerializeField] public float[] BoundsZ = new[]
        {
            -10.0f,
            10.0f
        };
        [SerializeField] public float[] BoundsY = new[]
        {
            -690.0f,
            -675.0f
        };

        [Header("Inertia")]
        [SerializeField] private float _smoothTime = 1f;
        /// <summary>
        /// Set on release and cleared when a new drag starts; while set, DoInertia keeps moving the
        /// camera with the decaying _dragVelocity.
        /// </summary>
        private bool _underInertia;
        private Vector3 _dragVelocity;
        private float _curInertiaTime;

        [Header("Double Tap")]
        [SerializeField] private float _doubleTapInterval = 0.1f;
        private int _tapCount;
        private float _secondTapTime;

        private int _dragFingerId;
        private Vector2 _lastDragPosition;

        private bool _lastFrameWasZoom;
        /// <summary>
        /// Null until the first two-finger frame; afterwards holds the finger positions from the
        /// previous pinch frame.
        /// </summary>
        private Vector2[] _lastZoomPositions;

        private float _secondClickTime;

        private float _firstclickTime;
        
        private Vector3 _firstTapPos; // for mouse and touch double click;

        private Camera _camera;
        /// <summary>
        /// Scales pan speed with camera height; the serialized value is overwritten by
        /// CalcDragCoeficient in Start and before each zoom step.
        /// </summary>
        [SerializeField] private float _dragCoeficient;

        private Transform _cachedTransform;

        /// <summary>
        /// Set once a drag moves more than one pixel in a frame; the mouse path uses it to drop the
        /// click that ends a drag, and resets it on each button press.
        /// </summary>
        private bool _hasDrag;

        private void Awake()
        {
            _camera = GetComponent<Camera>();
            _cachedTransform = transform;
        }

        void Start()
        {
            _tapCount = 0;
            _firstclickTime = _secondClickTime = 0;

            // Uses the transform cached in Awake, so the pan speed matches the starting height.
            CalcDragCoeficient();
        }

        void Update()
        {
            if (Input.touchSupported)
            {
                HandleTouchDoubleTap();
                HandleDragAndZoomByTouch();
            }
            else
            {
                HandleMouseDoubleClick();
                HandleDragAndZoomByMouse();
            }

            // Runs after the input handlers, so a drag released this frame starts gliding at once.
            DoInertia();
        }

        /// <summary>
        /// Casts from the camera through a screen point, up to 2000 units, and returns whether any
        /// collider was hit.
        /// </summary>
        public bool RaycastFromPosition(Vector2 touchPosition, out RaycastHit hitInfo)
        {
            Ray ray = _camera.ScreenPointToRay(touchPosition);

            return Physics.Raycast(ray, out hitInfo, 2000);
        }

        public void LookAtPoint(Vector3 position)
        {
            float z = position.z;

            // Keeps the current height and shifts the camera back along Z by (y + 691) / tan(60°);
            // at y = -680 that is 11 / 1.732 ≈ 6.35, so z becomes target.z - 6.35. The result is
            // not clamped to the bounds.
            z -= (_cachedTransform.position.y + 691) / Mathf.Tan(Mathf.PI / 3);
            position.z = z;
            position.y = _cachedTransform.position.y;

            _cachedTransform.position = position;
        }

        public Vector3 GetCurrentCameraPosition()
        {
            return _cachedTransform.position;
        }

        private void DoInertia()
        {
            // Each frame the velocity is lerped toward zero with t equal to the elapsed glide
            // time, so it shrinks by a factor of (1 - t); at t = 0.5 it halves. Once the elapsed
            // time passes _smoothTime, the glide stops and its timer resets.
            if (_underInertia && _curInertiaTime <= _smoothTime)
            {
                _dragVelocity = Vector3.Lerp(_dragVelocity, Vector3.zero, _curInertiaTime);
                _curInertiaTime += Time.smoothDeltaTime;

                MoveCamera();
            }
            else
            {
                _underInertia = false;
                _curInertiaTime = 0;
            }
        }

        private void DoubleTap(Vector2 touchPosition)
        {
            OnDoubleTapAction?.Invoke(touchPosition);
        }

        private void SingleTap(Vector2 touchPosition)
        {
            OnTapAction?.Invoke(touchPosition);
        }

        private void ZoomCamera(float offset, float speed)
        {
            if (offset == 0)
            {
                return;
            }

            // Computed from the height before this step's change, so pan speed follows the camera
            // as it zooms.
            CalcDragCoeficient();

            // Orthographic cameras zoom by size, clamped with the same BoundsY values, while
            // perspective ones move along Y. A positive offset (fingers spreading or scrolling
            // forward) lowers the value.
            if (_camera.orthographic)
            {
                _camera.orthographicSize = Mathf.Clamp(_camera.orthographicSize - (offset * speed), BoundsY[0], BoundsY[1]);
            }
            else
            {
                float tempCameraYCoordinate =
                    Mathf.Clamp(_cachedTransform.position.y - (offset * speed), BoundsY[0], BoundsY[1]);

                Vector3 tempCameraPosition = _cachedTransform.position;
                tempCameraPosition.y = tempCameraYCoordinate;
                _cachedTransform.position = tempCameraPosition;
            }
        }

        private void DragCamera(Vector2 newPosition)
        {
            // Delta is old minus new, so the world follows the pointer: dragging right moves the
            // camera left.
            Vector2 dragDelta = _lastDragPosition - newPosition;
            
            if (!_hasDrag && dragDelta.sqrMagnitude > 1f)
            {
                _hasDrag = true;
            }

            // Converting pixels to viewport fractions makes pan distance independent of screen
            // resolution, before it is scaled by height.
            _dragVelocity = _camera.ScreenToViewportPoint(dragDelta) * _dragCoeficient;

            MoveCamera();

            _lastDragPosition = newPosition;
        }

        private void MoveCamera()
        {
            // Screen X maps to world X and screen Y to world Z, and height is left to zoom.
            // Clamping after the move keeps the camera inside BoundsX and BoundsZ.
            Vector3 newPosition = new Vector3(_dragVelocity.x * _panSpeed, 0, _dragVelocity.y * _panSpeed);
            _cachedTransform.Translate(newPosition, Space.World);

            Vector3 tempCameraPosition = _cachedTransform.position;
            tempCameraPosition.x = Mathf.Clamp(_cachedTransform.position.x, BoundsX[0], BoundsX[1]);
            tempCameraPosition.z = Mathf.Clamp(_cachedTransform.position.z, BoundsZ[0], BoundsZ[1]);

            _cachedTransform.position = tempCameraPosition;
        }

        private void HandleTouchDoubleTap()
        {
            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);

                // Taps are counted when a single touch ends.
                if (touch.phase == TouchPhase.Ended)
                {
                    _tapCount++;
                }

                // While the count is 1, every frame with one touch down refreshes both the
                // deadline and the stored position.
                if (_tapCount == 1)
                {
                    _secondTapTime = Time.time + _doubleTapInterval;
                    _firstTapPos = touch.position;
                }
                else if (_tapCount >= 2 && Time.time <= _secondTapTime)
                {
                    float distance = Vector2.Distance(_firstTapPos, touch.position);
                    Debug.Log(distance);
                    // A second tap a pixel or more away leaves the count at 2, so HandleSingleTap
                    // later reports a single tap at the stored position instead.
                    if (distance < 1)
                    {
                        DoubleTap(touch.position);
                        _tapCount = 0;
                    }
                }
            }

            // Runs even with no finger down, so a pending tap is flushed once the deadline passes.
            HandleSingleTap();
        }

        private void HandleSingleTap()
        {
            // Touch taps are reported whether or not a drag happened; only the mouse path checks
            // _hasDrag.
            if (_tapCount >= 1 && Time.time > _secondTapTime)
            {
                _tapCount = 0;

                SingleTap(_firstTapPos);
            }
        }

        private void HandleDragAndZoomByTouch()
        {
            int touchCount = Input.touchCount;

            switch (touchCount)
            {
                // With no fingers down, pinch state is cleared so the next two-finger frame starts
                // a fresh baseline.
                case 0:
                    if (_lastZoomPositions != null)
                    {
                        _lastZoomPositions[0] = Vector2.zero;
                        _lastZoomPositions[1] = Vector2.zero;

                        _lastFrameWasZoom = false;
                    }

                    break;
                case 1:
                    Touch touch = Input.GetTouch(0);
                    // Leaving a pinch rebases the drag anchor on the remaining finger, so the
                    // camera does not jump.
                    if (_lastFrameWasZoom)
                    {
                        _lastDragPosition = touch.position;
                    }
                    _lastFrameWasZoom = false;

                    // A new touch anchors the drag and stops any glide; after that, only the same
                    // finger's moves and release are acted on.
                    if (touch.phase == TouchPhase.Began)
                    {
                        _lastDragPosition = touch.position;
                        _dragFingerId = touch.fingerId;
                        _underInertia = false;
                    }
                    else if (_dragFingerId == touch.fingerId && touch.phase == TouchPhase.Moved)
                    {
                        DragCamera(touch.position);
                    }
                    else if (_dragFingerId == touch.fingerId && touch.phase == TouchPhase.Ended)
                    {
                        _underInertia = true;
                    }

                    break;
                case 2:
                    Vector2[] newPositions = {Input.GetTouch(0).position, Input.GetTouch(1).position};

                    // The first pinch frame only records positions, and later frames zoom by the
                    // change in finger distance. For example, a distance going from 200 to 210
                    // gives offset 10, and at speed 0.1 the camera drops 1 unit before clamping.
                    if (!_lastFrameWasZoom)
                    {
                        _lastZoomPositions = newPositions;
                        _lastFrameWasZoom = true;
                    }
                    else
                    {
                        float newDistance = Vector2.Distance(newPositions[0], newPositions[1]);
                        float oldDistance = Vector2.Distance(_lastZoomPositions[0], _lastZoomPositions[1]);
                        float offset = newDistance - oldDistance;

                        ZoomCamera(offset, _zoomSpeedTouch);

                        _lastZoomPositions = newPositions;
                    }

                    break;
            }
        }

        private void HandleMouseDoubleClick()
        {
            // Clicks are counted when the left button is released.
            if (Input.GetMouseButtonUp(0))
            {
                _tapCount++;

                if (_tapCount == 1)
                {
                    _secondTapTime = Time.time + _doubleTapInterval;
                    _firstTapPos = Input.mousePosition;
                }
                else if (_tapCount >= 2 && Time.time <= _secondTapTime)
                {
                    float distance = Vector2.Distance(_firstTapPos, Input.mousePosition);
                    if (distance < 1)
                    {
                        DoubleTap(Input.mousePosition);
                    }
                    // The count resets after any second click inside the window, whether or not it
                    // fired a double tap.
                    _tapCount = 0;
                }
            }
            
            HandleSingleClick();
        }

        private void HandleSingleClick()
        {
            // A single click is dropped if its press turned into a drag.
            if (_tapCount >= 1 && Time.time > _secondTapTime)
            {
                _tapCount = 0;
                if (!_hasDrag)
                {
                    SingleTap(_firstTapPos);
                }
            }
        }

        private void HandleDragAndZoomByMouse()
        {
            // A press anchors the drag and clears _hasDrag, and holding the button drags and stops
            // inertia. Every frame the button is up re-arms inertia, so DoInertia restarts its
            // timer after each finished glide with whatever velocity remains.
            if (Input.GetMouseButtonDown(0))
            {
                _hasDrag = false;
                _lastDragPosition = Input.mousePosition;
            }
            else if (Input.GetMouseButton(0))
            {
                _underInertia = false;
                DragCamera(Input.mousePosition);
            }
            else if (!Input.GetMouseButton(0))
            {
                _underInertia = true;
            }

            // A scroll value of 0.1 at speed 0.5 lowers the camera by 0.05.
            float offset = Input.GetAxis("Mouse ScrollWheel");
            ZoomCamera(offset, _zoomSpeedMouse);
        }

        private void CalcDragCoeficient()
        {
            // Maps height to a coefficient that grows with altitude. With bounds [-690, -675] the
            // floor is -696.9, so y = -690 gives 6.9 / 21.9 ≈ 0.32 and y = -675 gives 1.
            float minCoeficientTemp = BoundsY[0]*1.01f;

            _dragCoeficient = (_cachedTransform.position.y - minCoeficientTemp) / (BoundsY[1] - minCoeficientTemp);
        }
    }
}
