// Stand-in for the game engine's (Unity's) UI: canvas, Text, Image, Slider, Button, events, and
// an EventSystem that sends touches to the UI handlers under them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
  public class Canvas : Behaviour
  {
    /// <summary>Null for a screen overlay, where a screen point is a world point.</summary>
    public Camera worldCamera;
  }

  public static class RectTransformUtility
  {
    public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
    {
      // The cam argument is ignored, rect.position is taken as the centre and sizeDelta as the
      // full size; Unity maps the point through the camera and uses the rect's pivot.
      Vector2 d = screenPoint - (Vector2)rect.position;
      return Mathf.Abs(d.x) <= rect.sizeDelta.x / 2 && Mathf.Abs(d.y) <= rect.sizeDelta.y / 2;
    }
    public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
    {
      worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
      return true;
    }
  }
}

namespace UnityEngine.UI
{
  public class Text : Behaviour
  {
    public string text = "";
    public Color color = new Color(0, 0, 0);
  }

  public class Image : Behaviour
  {
    public Color color = new Color(1, 1, 1);
  }

  public class Slider : Behaviour
  {
    float _value;
    public float maxValue = 1;
    public float value { get { return _value; } set { _value = Mathf.Clamp(value, 0, maxValue); } }
  }

  public class Button : Behaviour
  {
    public Events.UnityEvent onClick = new Events.UnityEvent();
  }
}

namespace UnityEngine.Events
{
  public delegate void UnityAction();
  public delegate void UnityAction<T0>(T0 arg0);
  public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

  public class UnityEvent
  {
    List<UnityAction> calls = new List<UnityAction>();
    public void AddListener(UnityAction call) { calls.Add(call); }
    public void RemoveAllListeners() { calls.Clear(); }
    public void Invoke() { calls.ToList().ForEach(c => c()); }
  }

  public class UnityEvent<T0>
  {
    List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
    public void AddListener(UnityAction<T0> call) { calls.Add(call); }
    public void Invoke(T0 arg0) { calls.ToList().ForEach(c => c(arg0)); }
  }

  public class UnityEvent<T0, T1>
  {
    List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();
    public void AddListener(UnityAction<T0, T1> call) { calls.Add(call); }
    public void Invoke(T0 arg0, T1 arg1) { calls.ToList().ForEach(c => c(arg0, arg1)); }
  }
}

namespace UnityEngine.EventSystems
{
  public class PointerEventData
  {
    public Vector2 position, delta;
    public int pointerId;
    public Camera pressEventCamera;
    public PointerEventData(EventSystem eventSystem) { }
  }

  public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
  public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
  public interface IDragHandler { void OnDrag(PointerEventData eventData); }

  /// <summary>A touch that begins goes to the topmost Image under it, then up its parents to the
  /// first handler; its moves and its end go to that same object.</summary>
  public class EventSystem : Behaviour
  {
    Dictionary<int, GameObject> pressed = new Dictionary<int, GameObject>();

    internal void Process()
    {
      for (int i = 0; i < Input.touchCount; i++)
      {
        Touch t = Input.GetTouch(i);
        var data = new PointerEventData(this) { position = t.position, delta = t.deltaPosition, pointerId = t.fingerId };
        if (t.phase == TouchPhase.Began)
        {
          // Only Images can be hit, and the last one in Engine.components counts as topmost; Unity
          // raycasts every Graphic with raycastTarget set and sorts hits by depth.
          var hit = Engine.components.OfType<UI.Image>().LastOrDefault(g => Engine.Running(g)
            && g.transform is RectTransform r && RectTransformUtility.RectangleContainsScreenPoint(r, t.position, null));
          var handler = hit ? hit.GetComponentInParent<IPointerDownHandler>() : null;
          if (handler == null) continue;
          pressed[t.fingerId] = ((Component)handler).gameObject;
          handler.OnPointerDown(data);
        }
        else if (pressed.TryGetValue(t.fingerId, out var target) && target)
        {
          if (t.phase == TouchPhase.Moved) target.GetComponent<IDragHandler>()?.OnDrag(data);
          if (t.phase != TouchPhase.Ended) continue;
          target.GetComponent<IPointerUpHandler>()?.OnPointerUp(data);
          pressed.Remove(t.fingerId);
        }
      }
    }
  }
}
