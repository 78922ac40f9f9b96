/*
 * Turns touches, or the mouse when no touch event was handled this frame, into pointer down, drag
 * and up calls on the sibling Touchpad. LastFingerId records the one pointer that owns the pad: -1
 * means free and 255 means the mouse. A press counts only if it starts inside the pad's rect, but
 * moves and releases of the owning pointer are forwarded wherever they occur.
 */
using UnityEngine;

namespace CnControls
{
	public class TouchpadInputHelper:BaseInputHelper
	{
		private Touchpad _linkedTouchpad;
		private UnityEngine.RectTransform _touchpadTouchRect;

		protected override void Awake()
		{
			base.Awake();
			_linkedTouchpad = GetComponent<Touchpad>();
		    _linkedTouchpad.CurrentEventCamera = UiRootCamera;
			// use other rect, because touchpad could be with regular image (that don't recieve raycasts)
			_touchpadTouchRect = _linkedTouchpad.GetComponent<RectTransform>();
		}

		public void Update()
		{
			for (var i = 0; i < CnInputManager.TouchCount; i++)
			{
				var touch = CnInputManager.GetTouch(i);
				PointerEventDataCache.position = touch.position;
				PointerEventDataCache.delta = touch.deltaPosition;

				if (RectTransformUtility.RectangleContainsScreenPoint(_touchpadTouchRect, touch.position, UiRootCamera))
				{
					// A touch takes the pad only when it begins inside the rect and no pointer
					// owns it; each return stops after one event per frame.
					if (touch.phase == TouchPhase.Began && LastFingerId == -1)
					{
						_linkedTouchpad.OnPointerDown(PointerEventDataCache);
						LastFingerId = touch.fingerId;
						return;
					}
				}
				if (touch.phase == TouchPhase.Ended && touch.fingerId == LastFingerId)
				{
					_linkedTouchpad.OnPointerUp(PointerEventDataCache);
					LastFingerId = -1;
					return;
				}
				if (touch.phase == TouchPhase.Moved && touch.fingerId == LastFingerId)
				{
					_linkedTouchpad.OnDrag(PointerEventDataCache);
				    return;
				}
			}

			// no touches, emulate with mouse
			// in Mouse pos & PointerID I use the fact that touches ID is always less than 10 (and usually starts from 0).
			PointerEventDataCache.position = UnityEngine.Input.mousePosition;
			PointerEventDataCache.delta = new Vector2(UnityEngine.Input.GetAxis("Mouse X"), UnityEngine.Input.GetAxis("Mouse Y"));
			// Mouse axis deltas are scaled up, so a Mouse X of 0.3 becomes a delta x of 3.
			PointerEventDataCache.delta *= 10;

			if (RectTransformUtility.RectangleContainsScreenPoint(_touchpadTouchRect, PointerEventDataCache.position, UiRootCamera))
			{
				if (UnityEngine.Input.GetMouseButtonDown(0))
				{
					_linkedTouchpad.OnPointerDown(PointerEventDataCache);
					LastFingerId = 255;
				    return;
				}
			}
			if (UnityEngine.Input.GetMouseButtonUp(0) && LastFingerId == 255)
			{
				_linkedTouchpad.OnPointerUp(PointerEventDataCache);
				LastFingerId = -1;
			    return;
			}
			if (UnityEngine.Input.GetMouseButton(0) && LastFingerId == 255)
			{
				// Drag is skipped while the mouse is still, when the squared delta is at most
				// 1e-9.
				if (PointerEventDataCache.delta.sqrMagnitude > 1e-09f)
				{
					_linkedTouchpad.OnDrag(PointerEventDataCache);
				}
			}
		}
	}
}
