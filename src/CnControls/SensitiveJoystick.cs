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
			float i = HorizontalAxis.Value;
			float j = VerticalAxis.Value;
			// The curve is applied to the magnitude and the sign restored, e.g. -0.5 gives
			// -curve(0.5); the default curve leaves values unchanged.
			float sh = Mathf.Sign(i);
			float sv = Mathf.Sign(j);
			HorizontalAxis.Value = sh * SensitivityCurve.Evaluate(sh * i);
			VerticalAxis.Value = sv * SensitivityCurve.Evaluate(sv * j);
		}
	}
}
