/*
 * Defines movement-direction flags and the pointer-handling contract for touch controls such as
 * WheelJoystick.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
  [System.Flags]
  public enum ControlMovementDirection
  {
    Horizontal = 0x1,
    Vertical = 0x2,
    /// <summary>
    /// Both sets both bits, so a bitwise AND can test each axis separately.
    /// </summary>
    Both = Horizontal | Vertical
  }

  public interface ITouchControlBase
  {
    RectTransform TouchZone { get; set; }
    Camera CurrentEventCamera { get; set; }
    void OnPointerDown(PointerEventData d);
    void OnPointerUp(PointerEventData d);
    void OnDrag(PointerEventData d);
  }
}
