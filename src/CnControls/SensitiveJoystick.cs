/*
 * Reshapes each axis value after a drag by passing its magnitude through SensitivityCurve and
 * restoring its sign.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CnControls
{
	public class SensitiveJoystick : SimpleJoystick
	{
		public AnimationCurve SensitivityCurve = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
		public override void OnDrag (PointerEventData eventData)
		{
			base.OnDrag (eventData);
			float h = HorizontalAxis.Value;
			float v = VerticalAxis.Value;
			float sh = Mathf.Sign(h);
			float sv = Mathf.Sign(v);
			// For example, h = -0.5 evaluates the curve at 0.5 and negates the result; the default
			// straight-line curve leaves values unchanged.
			HorizontalAxis.Value = sh * SensitivityCurve.Evaluate(sh * h);
			VerticalAxis.Value = sv * SensitivityCurve.Evaluate(sv * v);
		}
	}
}
