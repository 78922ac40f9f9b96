/*
 * A touch-driven steering wheel that reads horizontal drags and feeds a registered virtual axis.
 * Awake caches both transforms and their resting positions. A drag moves the stick, clamps its
 * travel, and turns the offset into an axis value in -1..1. Setting that value also rotates the
 * base image. Releasing the pointer restores the resting positions and sets the value back to
 * zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CnControls
{
  public class WheelJoystick : MonoBehaviour, ITouchControlBase, IPointerDownHandler, IPointerUpHandler, IDragHandler
  {
    [Space(15)]

    [Tooltip("Image of the joystick base")]
    public Image JoystickBase;
    [Tooltip("Image of the stick itself")]
    public Image Stick;

    [SerializeField]
    [Tooltip("Touch Zone transform")]
    RectTransform touchZone;
    RectTransform ITouchControlBase.TouchZone { get { return touchZone; } set { touchZone = value; } }

    private Vector2 _initialStickPosition;
    private Vector2 _intermediateStickPosition;
    private Vector2 _initialBasePosition;

    private RectTransform _baseTransform;
    private RectTransform _stickTransform;

    public Camera CurrentEventCamera { get; set; }

    public float MovementRange = 50;

    private float _oneOverMovementRange;

    public string HorizontalAxisName = "Horizontal";
    public float Sensitivity = 1;
    protected VirtualAxis HorizontalAxis;

    void Awake()
    {
      _stickTransform = Stick.GetComponent<RectTransform>();
      _baseTransform = JoystickBase.GetComponent<RectTransform>();

      _initialStickPosition = _stickTransform.anchoredPosition;
      _intermediateStickPosition = _initialStickPosition;
      // These resting positions are what OnPointerUp restores. The intermediate stick position is
      // the origin that drag offsets are measured from.
      _initialBasePosition = _baseTransform.anchoredPosition;

      _stickTransform.anchoredPosition = _initialStickPosition;
      _baseTransform.anchoredPosition = _initialBasePosition;

      // The reciprocal is computed once here, so changes to MovementRange after Awake do not
      // change the scaling of drag offsets.
      _oneOverMovementRange = 1f / MovementRange;
    }

    void OnEnable()
    {
      // The axis is created only on the first enable and then reused, so disabling and re-enabling
      // registers the same object again.
      HorizontalAxis = HorizontalAxis ?? new VirtualAxis(HorizontalAxisName);
      CnInputManager.RegisterVirtualAxis(HorizontalAxis);
    }

    void OnDisable()
    {
      CnInputManager.UnregisterVirtualAxis(HorizontalAxis);
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
      // It keeps the last known camera when the event carries none.
      CurrentEventCamera = eventData.pressEventCamera ?? CurrentEventCamera;
      Vector3 worldPoint;
      RectTransformUtility.ScreenPointToWorldPointInRectangle(_stickTransform, eventData.position, CurrentEventCamera, out worldPoint);
      _stickTransform.position = worldPoint;
      Vector2 anchoredPos = _stickTransform.anchoredPosition;
      // Forcing y back to the origin keeps the stick on a horizontal line, so the offset has no
      // vertical part and its magnitude equals the absolute value of x.
      anchoredPos.y = _intermediateStickPosition.y;
      _stickTransform.anchoredPosition = anchoredPos;

      Vector2 vectorToStick = anchoredPos - _intermediateStickPosition;

      float magnitude = vectorToStick.magnitude;
      Vector2 normalizedToStick = vectorToStick / magnitude;

      // Past the range, the stick is pinned at MovementRange from the origin. The clamp in the
      // next step keeps the axis value limited as well.
      if (magnitude > MovementRange)
      {
        _stickTransform.anchoredPosition = _intermediateStickPosition + normalizedToStick * MovementRange;
      }

      // With MovementRange 50, a drag 25 units to the right gives 25 * 0.02 = 0.5. A drag of 80
      // units is clamped to 1.
      Value = Mathf.Clamp(vectorToStick.x * _oneOverMovementRange, -1, 1);
    }

    public float Value
    {
      get { return HorizontalAxis.Value; }
      set
      {
        // The stored value is scaled by Sensitivity, so the getter returns the scaled number, not
        // the raw one.
        HorizontalAxis.Value = Sensitivity * value;
        UpdateValue();
      }
    }
    public void UpdateValue()
    {
      // The base tilts opposite to the value, using MovementRange as degrees per unit. For
      // example, a value of 0.5 with a range of 50 gives -25 degrees about Z.
      _baseTransform.rotation = Quaternion.Euler(0, 0, -MovementRange * Value);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
      _baseTransform.anchoredPosition = _initialBasePosition;
      _stickTransform.anchoredPosition = _initialStickPosition;
      _intermediateStickPosition = _initialStickPosition;
      Value = 0;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
      // Pressing reuses the drag logic, so the wheel responds on first touch without waiting for
      // movement.
      OnDrag(eventData);
    }
  }

}
