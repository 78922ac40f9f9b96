/*
 * Turns pointer drags on a stick image into two virtual axes, each in -1 to 1. Awake records the
 * stick's rest position. OnEnable registers both axes with CnInputManager, creating them only once
 * so re-enabling reuses them, and OnDisable removes them. A pointer press is handled as a drag,
 * and releasing snaps the stick back and sets both axes to zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CnControls
{
	/// <summary>
	/// A two-axis stick: a drag moves the stick up to MovementRange from its rest position and sets
	/// both axes to the offset divided by MovementRange.
	/// </summary>
	public class SimpleJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
	{
		public Image Stick;
		public float MovementRange = 50;
		public string HorizontalAxisName = "Horizontal";
		public string VerticalAxisName = "Vertical";

		protected VirtualAxis HorizontalAxis;
		protected VirtualAxis VerticalAxis;

		private RectTransform _stickTransform;
		private Vector2 _initialStickPosition;

		private void Awake()
		{
			_stickTransform = Stick.GetComponent<RectTransform>();
			_initialStickPosition = _stickTransform.anchoredPosition;
		}

		private void OnEnable()
		{
			HorizontalAxis = HorizontalAxis ?? new VirtualAxis(HorizontalAxisName);
			VerticalAxis = VerticalAxis ?? new VirtualAxis(VerticalAxisName);
			CnInputManager.RegisterVirtualAxis(HorizontalAxis);
			CnInputManager.RegisterVirtualAxis(VerticalAxis);
		}

		private void OnDisable()
		{
			CnInputManager.UnregisterVirtualAxis(HorizontalAxis);
			CnInputManager.UnregisterVirtualAxis(VerticalAxis);
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			Vector3 worldPoint;
			RectTransformUtility.ScreenPointToWorldPointInRectangle(_stickTransform, eventData.position, eventData.pressEventCamera, out worldPoint);
			_stickTransform.position = worldPoint;
			// The offset is measured from the rest position recorded in Awake, not from where the
			// press began.
			Vector2 vectorToStick = _stickTransform.anchoredPosition - _initialStickPosition;
			if (vectorToStick.magnitude > MovementRange)
			{
				// Example: with MovementRange 50, an offset of (60, 80) has length 100 and becomes
				// (30, 40), so the axes read 0.6 and 0.8. Within range, the stick stays where it
				// was dragged.
				vectorToStick = vectorToStick / vectorToStick.magnitude * MovementRange;
				_stickTransform.anchoredPosition = _initialStickPosition + vectorToStick;
			}
			HorizontalAxis.Value = vectorToStick.x / MovementRange;
			VerticalAxis.Value = vectorToStick.y / MovementRange;
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			OnDrag(eventData);
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			_stickTransform.anchoredPosition = _initialStickPosition;
			HorizontalAxis.Value = 0f;
			VerticalAxis.Value = 0f;
		}
	}
}
