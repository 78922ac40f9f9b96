/*
 * Builds the track from its child TrackSegments and subscribes to every waypoint's car-enter
 * event. It also answers which waypoints follow a given one. When a car enters a waypoint,
 * CarVisiter forwards it to that car's TrackController.Visit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Track : MonoBehaviour
{
  public List<TrackSegment> segments;

  public float Length { get; set; }

  public void Awake()
  {
    foreach (Transform t in transform)
    {
      if (t.GetComponent<TrackSegment>())
      {
        segments.Add(t.GetComponent<TrackSegment>());
      }
    }

    List<Waypoint> waypoints = segments.SelectMany(x => x.Waypoints).ToList();
    // Length is set to a fixed 35. SliderPositionDisplay reads it as its slider maximum.
    Length = 35f;
    waypoints.ForEach(x => x.onCarEnter.AddListener(CarVisiter));
  }

  public List<Waypoint> GetNextWaypoint(Waypoint s)
  {
    // The owning segment is found by waypoint name, and those names are assigned in
    // TrackSegment.Start.
    TrackSegment segment = segments.FirstOrDefault(x => x.waypointsByName.ContainsKey(s.name));
    List<Waypoint> ws = segment.Waypoints.ToList();
    int i = ws.IndexOf(s);
    List<Waypoint> res;
    // Inside a segment the result is the next child. From the last waypoint it lists the first
    // waypoint of each connected segment, so it can hold several entries.
    if (i < ws.Count - 1)
      res = new List<Waypoint>() { ws[i + 1] };
    else
      res = segment.nextTrack.Select(x => x.GetBegin()).ToList();
    return res;
  }

  public void CarVisiter(Waypoint caller, TrackController c)
  {
    c.Visit(caller);
  }
}
