using UnityEngine;

namespace CnControls
{
	/// <summary>
	/// One arrow of a Dpad: pressing it sets its axis to AxisMultiplier until the same pointer lets go.
	/// </summary>
	public class DpadAxis : MonoBehaviour
	{
		public string AxisName = "Vertical";
		public float AxisMultiplier = 1f;

		public RectTransform RectTransform { get; private set; }

		private VirtualAxis _virtualAxis;
		private int _lastFingerId = -1;

		private void Awake()
		{
			RectTransform = GetComponent<RectTransform>();
		}

		private void OnEnable()
		{
			_virtualAxis = _virtualAxis ?? new VirtualAxis(AxisName);
			CnInputManager.RegisterVirtualAxis(_virtualAxis);
		}

		private void OnDisable()
		{
			CnInputManager.UnregisterVirtualAxis(_virtualAxis);
		}

		public void Press(Vector2 screenPoint, Camera eventCamera, int pointerId)
		{
			_virtualAxis.Value = AxisMultiplier;
			_lastFingerId = pointerId;
		}

		public void TryRelease(int pointerId)
		{
			if (_lastFingerId != pointerId) return;
			_virtualAxis.Value = 0f;
			_lastFingerId = -1;
		}
	}
}
