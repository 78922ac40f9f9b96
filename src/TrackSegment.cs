/*
 * Groups a run of waypoints under one transform, names each child waypoint by segment name and
 * order, and links to the segments that follow.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TrackSegment : MonoBehaviour
{
  public List<TrackSegment> nextTrack;
  public Dictionary<string, Waypoint> waypointsByName = new Dictionary<string, Waypoint>();

  void Start()
  {
    int i = 0;
    foreach (Transform t in transform)
    {
      Waypoint c = t.GetComponent<Waypoint>();
      // Names such as Segment.Wp0 are the keys Track.GetNextWaypoint looks up. Every child must
      // carry a Waypoint.
      c.name = gameObject.name + ".Wp" + i;
      waypointsByName[c.name] = c;
      i++;
    }
  }

  public Waypoint GetBegin()
  {
    // The first child is the entry waypoint when another segment leads here.
    return transform.GetChild(0).GetComponent<Waypoint>();
  }

  public IEnumerable<Waypoint> Waypoints
  {
    // This is re-enumerated in child order on each access.
    get { return transform.Cast<Transform>().Select(x => x.GetComponent<Waypoint>()); }
  }

  public TrackSegment GetNextSegment()
  {
    return nextTrack[0];
  }
}
