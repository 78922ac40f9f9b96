using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
	/// <summary>
	/// A pad whose axes follow the movement of a drag; TouchpadInputHelper sends it the touches.
	/// </summary>
	public class Touchpad : MonoBehaviour
	{
		public string HorizontalAxisName = "Horizontal";
		public string VerticalAxisName = "Vertical";

		public Camera CurrentEventCamera { get; set; }

		private VirtualAxis _horizontalAxis;
		private VirtualAxis _verticalAxis;

		private void OnEnable()
		{
			_horizontalAxis = _horizontalAxis ?? new VirtualAxis(HorizontalAxisName);
			_verticalAxis = _verticalAxis ?? new VirtualAxis(VerticalAxisName);
			CnInputManager.RegisterVirtualAxis(_horizontalAxis);
			CnInputManager.RegisterVirtualAxis(_verticalAxis);
		}

		private void OnDisable()
		{
			CnInputManager.UnregisterVirtualAxis(_horizontalAxis);
			CnInputManager.UnregisterVirtualAxis(_verticalAxis);
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			CurrentEventCamera = eventData.pressEventCamera ?? CurrentEventCamera;
		}

		/// <summary>
		/// The axes take the drag's movement in pixels since the last event.
		/// </summary>
		public void OnDrag(PointerEventData eventData)
		{
			_horizontalAxis.Value = eventData.delta.x;
			_verticalAxis.Value = eventData.delta.y;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			_horizontalAxis.Value = 0f;
			_verticalAxis.Value = 0f;
		}
	}
}
