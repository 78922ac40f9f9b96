using UnityEngine;

namespace CnControls
{
	public class DpadInputHelper : BaseInputHelper
	{
		private Dpad _linkedDpad;

		protected override void Awake()
		{
			base.Awake();
			_linkedDpad = GetComponent<Dpad>();
		    // Seeded so the synthetic events from this helper can still hit-test with the UI
		    // camera.
		    _linkedDpad.CurrentEventCamera = UiRootCamera;
		}

		private void Update()
		{
			// Every touch that begins or ends this frame is forwarded.
			for (var i = 0; i < CnInputManager.TouchCount; i++)
			{
				var touch = CnInputManager.GetTouch(i);
				PointerEventDataCache.position = touch.position;
				PointerEventDataCache.pointerId = touch.fingerId;
				if (touch.phase == TouchPhase.Began)
				{
					_linkedDpad.OnPointerDown(PointerEventDataCache);
				}
				if (touch.phase == TouchPhase.Ended)
				{
					_linkedDpad.OnPointerUp(PointerEventDataCache);
				}
			}
			// no touches, emulate with mouse
			if (CnInputManager.TouchCount > 0) return;
			// in Mouse pos & PointerID I use the fact that touches ID is always less than 10 (and usually starts from 0).
			PointerEventDataCache.position = UnityEngine.Input.mousePosition;
			// 255 stays clear of finger ids, so a mouse release never matches a touch press.
			PointerEventDataCache.pointerId = 255;
			if (UnityEngine.Input.GetMouseButtonDown(0))
			{
				_linkedDpad.OnPointerDown(PointerEventDataCache);
			    return;
			}
			if (UnityEngine.Input.GetMouseButtonUp(0))
			{
				_linkedDpad.OnPointerUp(PointerEventDataCache);
			}
		}
	}
}
