/*
 * Follows one car's progress through track waypoints, measures lap times, and returns the car to
 * its last waypoint when it stalls or leaves the height band. Track calls Visit on each waypoint
 * entry, which moves current and next forward. TrackPosition projects the car onto the
 * current-to-next stretch to get a fractional index. FixedUpdate accumulates lap time, toggles the
 * smoke effect, and schedules resets.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Vehicles.Car;
using System.Collections.Generic;

public class TrackController : MonoBehaviour
{
  [System.Serializable]
  public struct TrackInfo
  {
    public int lap;
    public float bestTime;
    public List<float> resultTime;
  }

  [SerializeField]
  public TrackInfo trackInfo = new TrackInfo() { };
  /// <summary>
  /// Read from PlayerPrefs in Start, defaulting to 2. When the lap count reaches it, Lap computes
  /// FinishTime.
  /// </summary>
  protected int MaxLaps;

  public CarController car;
  public Track track;
  public Waypoint current;
  public List<Waypoint> next;

  public GameObject enableOnSpeed;

  private float time;
  private float reset = -1;
  private float reset2 = -1;
  private bool haveToReset;
  private Coroutine resetRoutine;

  /// <summary>
  /// Stays at a huge value until the final lap, so unfinished cars sort after finished ones by this
  /// field.
  /// </summary>
  public float FinishTime = 1e7f;
  public float TrackPosition
  {
    get
    {
      Vector3 navigate = next[0].transform.position - current.transform.position;

      // v is the fraction of the way from current to next[0]. With current index 4, next index 5
      // and the car halfway there, the position is 4.5. A lap waypoint counts as index 0.
      float v = Vector3.Dot(car.transform.position - current.transform.position, navigate) / navigate.sqrMagnitude;

      if (v > 1)
        return trackPosition = next[0].index;
      else if (v > 0)
        return trackPosition = (current.isLap ? 0 : current.index) + v * Mathf.Abs(next[0].index - (current.isLap ? 0 : current.index));
      return trackPosition = current.index;
    }
  }
  private float trackPosition;

  public float SmoothPosition
  {
    get
    {
      if (!current)
        return 0;
      // Eases from the last stored value toward the position cached by the latest TrackPosition
      // read, and returns 0 while on a lap waypoint.
      return current.isLap ? 0 : Mathf.Lerp(smoothPosition, trackPosition, 20 * Time.deltaTime);
    }
  }
  private float smoothPosition;

  public virtual void Start()
  {
    MaxLaps = PlayerPrefs.GetInt("Laps", 2);
    var p = car ? car.transform.Find("PuffSmoke") : null;
    enableOnSpeed = p ? p.gameObject : null;
    trackInfo.lap = 0;
    trackInfo.bestTime = 100000;
    trackInfo.resultTime = new List<float>();
  }

  public virtual void Reset()
  {
    // No reset happens within 2 units of the current waypoint, since 4 is the squared distance.
    if ((car.transform.position - current.transform.position).sqrMagnitude < 4)
      return;

    // The car is turned to face the next waypoint, placed on the current one, and has all motion
    // cleared.
    car.transform.rotation = Quaternion.LookRotation(next[0].transform.position - current.transform.position);
    car.transform.position = current.transform.position;

    car.GetComponent<Rigidbody>().velocity = Vector3.zero;
    car.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
  }

  public void Visit(Waypoint point)
  {
    if (current)
    {
      if (!current.isLap)
      {
        // From a non-lap waypoint, only indices from current.index up to five ahead are accepted.
        // For example, from 10 only 10 to 15 pass, which ignores skipped or backward triggers.
        if (point.index < current.index || point.index > current.index + 5)
          return;
      }
      if (current.isLap)
      {
        if (point.index > current.index || point.index > current.index - 30)
          return;
      }
    }

    // Lap time is reset to 0 in Lap, so a repeated trigger within 5 seconds of a lap is not
    // counted again.
    if (point.isLap && time > 5)
      Lap();

    current = point;
    // next is refreshed before the callNextPoint hook, so overrides see the new target.
    next = track.GetNextWaypoint(current);
    callNextPoint();
  }

  public virtual void callNextPoint() { }

  public virtual void OnStand() { }

  public virtual void Lap()
  {
    trackInfo.lap++;
    trackInfo.resultTime.Add(time);
    // With MaxLaps 2 and laps of 40 and 42 seconds, FinishTime becomes 82.
    if (trackInfo.lap == MaxLaps)
      FinishTime = trackInfo.resultTime.Sum();
    if (time < trackInfo.bestTime)
      trackInfo.bestTime = time;
    time = 0;
  }

  /// <summary>
  /// A car below -33 is reset at once. If the reset flag is still set after 5 seconds, it is reset
  /// again.
  /// </summary>
  IEnumerator dropReset()
  {
    if (car.transform.position.y < -33)
      Reset();
    yield return new WaitForSeconds(5);
    if (haveToReset)
      Reset();
  }

  protected void FixedUpdate()
  {
    if (enableOnSpeed)
    {
      if (car.CurrentForwardSpeed < 0.01f * car.MaxSpeed)
        enableOnSpeed.SetActive(false);
      else
        enableOnSpeed.SetActive(true);
    }

    // Once the car has recovered, any pending reset coroutine is cancelled.
    if (!haveToReset && resetRoutine != null)
    {
      StopCoroutine(resetRoutine);
      resetRoutine = null;
    }

    // This triggers when the car is under 1 percent of max speed, below -33, or above -10 in
    // height. The coroutine starts only on the change from not flagged to flagged.
    if (Mathf.Abs(car.CurrentSpeed) < 0.01f * car.MaxSpeed || car.transform.position.y < -33 || car.transform.position.y > -10)
    {
      if (!haveToReset)
        resetRoutine = StartCoroutine(dropReset());
      haveToReset = true;
    }
    else
    {
      haveToReset = false;
    }

    time += Time.deltaTime;
    // The eased value is stored so the next step lerps from it.
    smoothPosition = SmoothPosition;
  }
}
