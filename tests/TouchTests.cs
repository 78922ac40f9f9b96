/*
 * Feeds touch, move and release commands with finger ids and screen coordinates into the race
 * scene's wheel, joystick and arrow controls and into the menu's touchpad. The resulting input
 * axes are read back through CnInputManager, and their effect on the car or the stands is checked.
 */
using CnControls;
using UnityEngine;
using Xunit;

public class TouchTests
{
  static float Axis(string name) { return CnInputManager.GetAxis(name); }
  static Transform Car { get { return Play.Find<PlayerTrackController>("Player").car.transform; } }

  [Fact]
  public void WheelSetsTheClampedHorizontalAxisTurnsItsBaseAndSteersTheCar()
  {
    Play.Load(2);
    // Finger 1 holds the forward arrow while finger 2 drags the wheel 25 px left. That gives -0.5
    // and turns the wheel base 25° about z.
    Play.Do("touch 1 1100 210", "touch 2 200 150", "move 2 175 150");
    Assert.Equal(-0.5f, Axis("Horizontal"));
    Assert.Equal(Quaternion.Euler(0, 0, 25), Play.Find<Transform>("WheelBase").rotation);
    Play.Do("wait 3");
    Assert.True(Car.forward.x < -0.1f);
    // Dragging 200 px right clamps the axis to 1.
    Play.Do("move 2 400 150");
    Assert.Equal(1, Axis("Horizontal"));
    // Releasing the wheel resets the axis, the base rotation and the stick position.
    Play.Do("release 2", "release 1");
    Assert.Equal(0, Axis("Horizontal"));
    Assert.Equal(Quaternion.Euler(0, 0, 0), Play.Find<Transform>("WheelBase").rotation);
    Assert.Equal(Vector2.zero.ToString(), ((RectTransform)Play.Find<Transform>("WheelStick")).anchoredPosition.ToString());
  }

  [Fact]
  public void JoystickSetsBothAxesThroughItsCurveKeepingTheSign()
  {
    Play.Load(2);
    // This curve maps 0.5 to 0.25 (end tangent 2), so the 25 px drag on each axis gives ±0.25 with
    // the sign of the drag direction.
    Play.Find<SensitiveJoystick>("Joystick").SensitivityCurve = new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 1, 2, 2));
    Play.Do("touch 1 640 150", "move 1 615 175");
    Assert.Equal(-0.25f, Axis("Horizontal"), 4);
    Assert.Equal(0.25f, Axis("Vertical"), 4);
    // A 100 px drag clamps to 1 before the curve, giving -1.
    Play.Do("move 1 540 150");
    Assert.Equal(-1, Axis("Horizontal"), 4);
    Play.Do("release 1");
    Assert.Equal(0, Axis("Horizontal"));
    Assert.Equal(0, Axis("Vertical"));
  }

  [Fact]
  public void DpadArrowsDriveAndBrakeAndLetGoOfFingersLiftedTogether()
  {
    Play.Load(2);
    // 1100,210 is the forward arrow and 1100,90 the reverse arrow.
    Play.Do("touch 1 1100 210");
    Assert.Equal(1, Axis("Vertical"));
    Play.Do("wait 1");
    Assert.True(Play.Find<PlayerTrackController>("Player").car.CurrentForwardSpeed > 5);
    Play.Do("release 1", "touch 2 1100 90");
    Assert.Equal(-1, Axis("Vertical"));
    Play.Do("wait 3");
    Assert.True(Play.Find<PlayerTrackController>("Player").car.CurrentForwardSpeed < -1);
    Play.Do("release 2");
    Assert.Equal(0, Axis("Vertical"));
    Play.Do("touch 3 1100 90", "touch 4 1100 210");
    // Finger 3 is ended directly rather than through a release command, so both fingers lift
    // together and the axis must still return to 0.
    Input.SetTouch(3, Vector2.zero, TouchPhase.Ended);
    Play.Do("release 4");
    Assert.Equal(0, Axis("Vertical"));
  }

  [Fact]
  public void TouchpadSwipeTurnsTheSelectedStandOnlyWhenItBeganOnThePad()
  {
    Play.Load(0);
    var stand = Play.Find<Transform>("Stand0");
    // A swipe starting at 100,100 is off the pad and moves nothing.
    Play.Do("touch 1 100 100", "move 1 150 100");
    Assert.Equal(0, Axis("Horizontal"));
    Play.Do("release 1", "touch 2 640 400", "move 2 690 400", "wait 0.2");
    // On the pad, the axis is the raw 50 px drag, not clamped to 1.
    Assert.Equal(50, Axis("Horizontal"));
    Assert.True(stand.rotation.z > 0.01f);
    Play.Do("release 2");
    Assert.Equal(0, Axis("Horizontal"));
    // Stand1 stays still because only the selected stand rotates.
    Assert.Equal(0, Play.Find<Transform>("Stand1").rotation.z);
  }

  [Fact]
  public void RegisteredAxesWinOverTheEnginesUntilDisabled()
  {
    Play.Load(2);
    // A value set on the engine's axis is overridden by the wheel's registered axis until the
    // wheel is disabled.
    Input.axes["Horizontal"] = 0.3f;
    Play.Do("touch 1 200 150", "move 1 225 150");
    Assert.Equal(0.5f, Axis("Horizontal"));
    GameObject.Find("Wheel").SetActive(false);
    Assert.Equal(0.3f, Axis("Horizontal"));
    // Clearing the axes keeps the 0.3 from leaking into later tests.
    Input.axes.Clear();
    Play.Do("release 1");
  }
}
