/*
 * VirtualAxis holds a named float. Dpad presses every DpadAxis whose rect contains the pointer
 * and, on pointer up, offers the release to all axes by pointer id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace CnControls
{
	public class VirtualAxis
	{
		public VirtualAxis(string name)
		{
			Name = name;
		}

		public string Name { get; set; }
		public float Value { get; set; }
	}
	public class Dpad : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
	{
		public DpadAxis[] DpadAxis;
		public Camera CurrentEventCamera { get; set; }

		private void Awake()
		{
		}


		public void OnPointerDown(PointerEventData eventData)
		{
			// Keeps the previously stored camera when the event carries none.
			CurrentEventCamera = eventData.pressEventCamera ?? CurrentEventCamera;
			foreach (var axis in DpadAxis)
			{
				if (RectTransformUtility.RectangleContainsScreenPoint(axis.RectTransform, eventData.position, CurrentEventCamera))
				{
					axis.Press(eventData.position, CurrentEventCamera, eventData.pointerId);
				}
			}
		}

		public void OnPointerUp (PointerEventData eventData)
		{
			// Release goes to every axis regardless of position, matched only by pointer id.
			foreach (var axis in DpadAxis)
			{
				axis.TryRelease(eventData.pointerId);
			}
		}
	}
}
