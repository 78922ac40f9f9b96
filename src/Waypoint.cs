/*
 * A trigger marker on the track that raises onCarEnter with itself and the entering car's
 * TrackController. Track subscribes to route this to TrackController.Visit.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class Waypoint : MonoBehaviour
{
  [Serializable]
  public class OnTriggerEnterType : UnityEvent<Waypoint, TrackController> { }

  public OnTriggerEnterType onCarEnter = new OnTriggerEnterType();
  public bool isLap = false;
  public float lapPosition;

  /// <summary>
  /// TrackController compares these indices to accept visits and interpolates between them for
  /// position.
  /// </summary>
  public int index;

  void Start()
  {
  }

  void OnTriggerEnter(Collider other)
  {
    TrackController enterCar = other.gameObject.GetComponent<TrackController>();
    // Colliders without a TrackController are ignored.
    if (enterCar != null)
      onCarEnter.Invoke(this, enterCar);
  }
}
