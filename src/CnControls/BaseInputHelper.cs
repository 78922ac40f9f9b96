using UnityEngine;

namespace CnControls
{
	public class BaseInputHelper : MonoBehaviour
	{
		protected UnityEngine.EventSystems.PointerEventData PointerEventDataCache;
		
		protected Camera UiRootCamera;
		/// <summary>
		/// -1 means no pointer is tracked.
		/// </summary>
		protected int LastFingerId = -1;

		protected virtual void Awake()
		{
			// create own cache instance as this object should exist from scratch in tested scene for touch/click emulation
			PointerEventDataCache = new UnityEngine.EventSystems.PointerEventData(FindObjectOfType<UnityEngine.EventSystems.EventSystem>());
			// Needs a parent Canvas.
			UiRootCamera = GetComponentInParent<Canvas>().worldCamera;
		}
	}
}
