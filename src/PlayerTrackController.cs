/*
 * Player's lap tracker. It keeps the race HUD up to date, works out the player's place among all
 * racers in cars, and raises the finish event with that list when the last lap is done.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Vehicles.Car;
using System.Collections.Generic;


public class PlayerTrackController : TrackController
{
    public List<TrackController> cars;
    
    void Start () {
        base.Start();
        GameController.self.guiValues.Laps = 0;
        GameController.self.guiValues.MaxLaps = MaxLaps;
        GameController.self.guiValues.Place = 1;
        // Place counts assume four racers.
        GameController.self.guiValues.MaxPlace = 4;
        GameController.self.guiValues.BestTime = 0;
        StartCoroutine(CheckPlace());
    }
    public override void Lap () {
        base.Lap();
        GameController.self.guiValues.Laps = trackInfo.lap;
        GameController.self.guiValues.BestTime = trackInfo.bestTime;
        GameController.self.guiValues.MaxSpeed = car.MaxSpeed;

        if (trackInfo.lap == MaxLaps) {
            // Place is worked out once more so the list is in race order when it is handed on.
            CheckPlaceInternal();
            GameController.self.finishEvent.Invoke(cars);
        }
    }
    IEnumerator CheckPlace () {
        yield return new WaitForSeconds(0.1f);
        CheckPlaceInternal();
        yield break;
    }
    public override void callNextPoint () {
        // Place is recomputed whenever callNextPoint runs.
        CheckPlaceInternal();
    }
    void CheckPlaceInternal () {
        // Sorted ascending by lap, then by SmoothPosition within a lap, so the leader ends up
        // last. With four racers, index 3 gives place 1 and index 0 gives place 4.
        cars.Sort((x, y) => {
            if (x.trackInfo.lap == y.trackInfo.lap)
                return x.SmoothPosition.CompareTo(y.SmoothPosition);
            return x.trackInfo.lap.CompareTo(y.trackInfo.lap);
        });
        GameController.self.guiValues.Place = 4 - cars.IndexOf(this);
    }
    void Destroy () {
        StopAllCoroutines();
    }
    void FixedUpdate () {
        base.FixedUpdate();
        GameController.self.guiValues.Speed = car.CurrentSpeed;
        GameController.self.guiValues.MaxSpeed = car.MaxSpeed;
    }
}
