using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CnControls
{
	/// <summary>
	/// Virtual axes of the touch controls, read in place of the engine's own input.
	/// </summary>
	public static class CnInputManager
	{
		private static readonly List<VirtualAxis> VirtualAxes = new List<VirtualAxis>();

		public static int TouchCount { get { return Input.touchCount; } }

		public static Touch GetTouch(int touchIndex)
		{
			return Input.GetTouch(touchIndex);
		}

		/// <summary>
		/// Several controls may share a name; the first one that is not zero wins, else the engine's
		/// axis of that name.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			var axis = VirtualAxes.FirstOrDefault(x => x.Name == axisName && x.Value != 0f);
			return axis != null ? axis.Value : Input.GetAxis(axisName);
		}

		public static void RegisterVirtualAxis(VirtualAxis virtualAxis)
		{
			VirtualAxes.Add(virtualAxis);
		}

		public static void UnregisterVirtualAxis(VirtualAxis virtualAxis)
		{
			VirtualAxes.Remove(virtualAxis);
		}
	}
}
