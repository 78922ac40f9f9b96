/*
 * Runs the race scene (scene 2) with seeded car, upgrade and lap prefs. The player's car is
 * teleported onto waypoints with short waits in between, and the tests check lap counting,
 * ranking, HUD text, finish results, car resets, handling set from saved upgrades and which
 * waypoints Visit accepts. Each helper re-finds Player and Track on every use, because each
 * Play.Load builds new scene objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

public class RaceTests
{
  static PlayerTrackController Player { get { return Play.Find<PlayerTrackController>("Player"); } }
  static Track Track { get { return Play.Find<Track>("Track"); } }
  /// <summary>
  /// The first waypoint of segment 0 is where laps are counted.
  /// </summary>
  static Waypoint LapPoint { get { return Track.segments[0].GetBegin(); } }

  /// <summary>Waypoints 1..34 by the inside lane, then the lap waypoint.</summary>
  static IEnumerable<Waypoint> OneLap()
  {
    // Segment 0 minus its first point, then segment 1 and segment 3, give waypoints 1 to 34.
    // Appending the lap waypoint makes 35 entries, matching the position sliders' maxValue.
    var s = Track.segments;
    return s[0].Waypoints.Skip(1).Concat(s[1].Waypoints).Concat(s[3].Waypoints).Append(LapPoint).ToList();
  }

  /// <summary>Puts the player's car on each waypoint in turn, 0.2 s apart.</summary>
  static void DriveThrough(IEnumerable<Waypoint> points)
  {
    foreach (var w in points)
    {
      Player.car.transform.position = w.transform.position;
      // The 0.2 s wait lets the race scripts notice the car at the waypoint before it moves on. A
      // full lap of 35 points therefore takes 7 s.
      Play.Do("wait 0.2");
    }
  }

  static object Field(object o, string name)
  {
    // Reads private instance fields of CarController for handling values that have no public
    // getter.
    return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
  }

  [Fact]
  public void RaceStartsWithFourCarsOnFourSlotsAndTheirControllers()
  {
    Play.Load(2, "SelectedCar=1");
    // A single 0.02 s step is enough for the start code to spawn and wire all the cars.
    Play.Do("wait 0.02");
    var cars = Player.cars;
    Assert.Equal(4, cars.Count);
    Assert.Equal(3, cars.OfType<ControllerAI>().Count());
    // The player's controller list and the template's enemies are the same list instance.
    Assert.Same(Play.Find<PlayerComponentTemplate>("Player").enemies, cars);
    var slots = Play.Find<Transform>("StartManager").Cast<Transform>().Select(t => t.position.ToString()).ToList();
    // The position strings are sorted on both sides, so the order of assignment doesn't matter,
    // but every StartManager slot must hold exactly one car.
    Assert.Equal(slots.OrderBy(p => p), cars.Select(c => c.car.transform.position.ToString()).OrderBy(p => p));
    Assert.Equal("Car1(Clone)", Player.car.name);
    Assert.All(cars.OfType<ControllerAI>(), c => Assert.Same(c.car, c.ai.GetComponent<CarController>()));
    Assert.All(cars.OfType<ControllerAI>(), c => Assert.Null(c.GetComponent<CarUserCNControl>()));
    var follow = Play.Find<TransformFollowAndSee>("Camera");
    Assert.Equal(new[] { "Seat", "Look" }, new[] { follow.position.name, follow.lookAt.name });
    // Each of the four position sliders is bound to a controller from the race's own list.
    Assert.All(new[] { "PlayerPosition", "AI1Position", "AI2Position", "AI3Position" },
      s => Assert.Contains(Play.Find<SliderPositionDisplay>(s).car.controller, cars));
  }

  [Fact]
  public void AiCarsDriveFromWaypointToWaypointAndCompleteLaps()
  {
    Play.Load(2);
    Play.Do("wait 0.5");
    // After the last waypoint of segment 0 the track branches, offering the first waypoint of each
    // lane.
    var branch = Track.GetNextWaypoint(Track.segments[0].Waypoints.Last());
    Assert.Equal(new[] { "Inside.Wp0", "Outside.Wp0" }, branch.Select(w => w.name));
    Play.Do("wait 30");
    Assert.All(Player.cars.OfType<ControllerAI>(), c => Assert.True(c.trackInfo.lap >= 1));
    // The smoothed position never trails or leads the raw track position by more than one.
    Assert.All(Player.cars.OfType<ControllerAI>(), c => Assert.InRange(c.SmoothPosition, c.TrackPosition - 1, c.TrackPosition + 1));
  }

  [Fact]
  public void LapsCountInOrderAndKeepBestAndFinishTimes()
  {
    Play.Load(2, "Laps=2");
    Play.Do("wait 0.1");
    Assert.Same(LapPoint, Player.current);
    // The first waypoint of segment 3 lies behind the start, so reaching it does not advance
    // current.
    DriveThrough(Track.segments[3].Waypoints.Take(1));
    Assert.Same(LapPoint, Player.current);
    DriveThrough(OneLap());
    Assert.Equal(1, Player.trackInfo.lap);
    // Only every fifth entry is visited (i = 4, 9 … 34), which is within the acceptance window.
    // Those 7 moves take 1.4 s, under the five seconds a lap needs, so the lap count stays at 1
    // and FinishTime keeps its unfinished value 1e7.
    DriveThrough(OneLap().Where((w, i) => i % 5 == 4));
    Assert.Equal(1, Player.trackInfo.lap);
    Assert.Equal(1e7f, Player.FinishTime);
    // The next full lap completes the second lap, so both times are recorded. FinishTime becomes
    // their sum and bestTime the shorter one.
    DriveThrough(OneLap());
    var times = Player.trackInfo.resultTime;
    Assert.Equal(2, times.Count);
    Assert.Equal(times.Sum(), Player.FinishTime);
    Assert.Equal(times.Min(), Player.trackInfo.bestTime);
  }

  [Fact]
  public void HudShowsLapsPlaceBestTimeAndSpeed()
  {
    Play.Load(2, "Laps=3");
    // Before anyone moves, the HUD shows 0 of 3 laps, a place out of 4, a zeroed best time and
    // speed 0.
    Play.Do("wait 3", "show");
    Assert.Contains("Laps: 0 / 3\nPlace: ", Play.Output.ToString());
    Assert.Contains(" / 4\nBestTime: 00:00.00\nSpeed: 0 / 90", Play.Output.ToString());
    // After six waypoints the player leads.
    DriveThrough(OneLap().Take(6));
    Play.Do("show");
    Assert.Contains("Place: 1 / 4", Play.Output.ToString());
    // Giving one AI car a lap and forcing a ranking update drops the player to second. The touch
    // at 1100,210 is the forward arrow, which pushes the speed slider above 5.
    Player.cars.OfType<ControllerAI>().First().trackInfo.lap = 1;
    Player.callNextPoint();
    Play.Do("touch 1 1100 210", "wait 1", "release 1", "show");
    Assert.Contains("Place: 2 / 4", Play.Output.ToString());
    Assert.True(Play.Find<Slider>("Speed").value > 5);
    var hud = Play.Find<GUIController>("GameController");
    // Hundredths are cut rather than rounded: 83.456 s shows as 01:23.45.
    hud.BestTime = 83.456f;
    Assert.Equal("01:23.45", hud.bestTimeText.text);
    // From one hour up, an unpadded hour field is added: 3725.5 s is 1 h 2 min 5.50 s.
    hud.BestTime = 3725.5f;
    Assert.Equal("1:02:05.50", hud.bestTimeText.text);
  }

  [Fact]
  public void PositionSlidersTakeTheCarColourAndFollowTheTrack()
  {
    Play.Load(2);
    Play.Do("wait 8");
    foreach (var name in new[] { "PlayerPosition", "AI1Position", "AI2Position", "AI3Position" })
    {
      var display = Play.Find<SliderPositionDisplay>(name);
      var slider = display.GetComponent<Slider>();
      // The handle colour is the entry of CarInfo.colorTable at the car's colour index.
      Assert.Equal(CarInfo.colorTable[display.car.color], slider.transform.Find("Handle Slide Area").Find("Handle").GetComponent<Image>().color);
      Assert.Equal(35, slider.maxValue);
      // An AI slider's value is at least 1 and never ahead of its car's track position.
      if (name != "PlayerPosition") Assert.InRange(slider.value, 1, display.car.controller.TrackPosition);
    }
  }

  [Fact]
  public void FinishShowsResultsPaysThePrizeAndPausesLater()
  {
    // One lap with 200 saved money makes the first lap the finish.
    Play.Load(2, "Laps=1", "Money=200");
    Play.Do("wait 0.1");
    DriveThrough(OneLap());
    Assert.True(Play.Find<FinishList>("FinishList").gameObject.activeSelf);
    Play.Do("show");
    string output = Play.Output.ToString();
    Assert.Contains("Line: 1. YOU\nLine: 2. [", output);
    // Winning pays 1600, so the saved balance goes from 200 to 1800. The winner's line is drawn
    // red, and player input is switched off.
    Assert.Contains("Prize: +1600", output);
    Assert.Equal(new Color(0.96f, 0, 0), Play.Find<FinishList>("FinishList").listStack.transform.GetChild(0).GetChild(0).GetComponent<Text>().color);
    Assert.Equal(1800, PlayerPrefs.GetInt("Money"));
    Assert.False(Play.Find<CarUserCNControl>("Player").enabled);
    // The game is still running 2.8 s after the finish and paused by 3.2 s.
    Play.Do("wait 2.8");
    Assert.Equal(1, Time.timeScale);
    Play.Do("wait 0.4");
    Assert.Equal(0, Time.timeScale);
  }

  [Fact]
  public void StalledFallenOrResetCarGoesBackToItsWaypoint()
  {
    Play.Load(2);
    // A car that has not moved since the start is not returned at 4.5 s but is by 5.5 s. It is
    // placed on the lap waypoint, facing the next waypoint.
    Play.Do("wait 4.5");
    Assert.NotEqual(LapPoint.transform.position, Player.car.transform.position);
    Play.Do("wait 1");
    Assert.Equal(LapPoint.transform.position, Player.car.transform.position);
    Assert.Equal(Quaternion.LookRotation(Player.next[0].transform.position - LapPoint.transform.position), Player.car.transform.rotation);
    // With 20 units of forward speed the car is not stalled, so dropping it 20 below the track is
    // what triggers the return.
    Player.car.GetComponent<Rigidbody>().velocity = Player.car.transform.forward * 20;
    Play.Do("wait 0.04");
    Player.car.transform.position = LapPoint.transform.position + new Vector3(0, -20, 0);
    Play.Do("wait 0.04");
    Assert.Equal(LapPoint.transform.position, Player.car.transform.position);
    // ResetCar does nothing about 1.4 units from the waypoint but returns the car from 3 units
    // away.
    Player.car.transform.position = LapPoint.transform.position + new Vector3(1, 0, 1);
    Play.Do("click ResetCar");
    Assert.NotEqual(LapPoint.transform.position, Player.car.transform.position);
    Player.car.transform.position = LapPoint.transform.position + new Vector3(0, 0, 3);
    Play.Do("click ResetCar");
    Assert.Equal(LapPoint.transform.position, Player.car.transform.position);
  }

  [Fact]
  public void SavedCarAndUpgradesSetThePlayersHandlingOnly()
  {
    // Only the player's car takes the Selected and Grade2 values. Acceleration 3 with one grade
    // yields 2700 torque, and speed 3 with no grade gives 240. Steer 3 with two grades yields 0.3,
    // and drive 1 is rear-wheel.
    Play.Load(2, "SelectedCar=2", "SelectedAccel=3", "SelectedSpeed=3", "SelectedSusp=2", "SelectedSteer=3", "SelectedDrive=1", "Grade2_Accel=1", "Grade2_Steer=2");
    Play.Do("wait 0.02");
    var car = Player.car;
    Assert.Equal(2700f, Field(car, "m_FullTorqueOverAllWheels"));
    Assert.Equal(240, car.MaxSpeed);
    Assert.Equal(0.3f, (float)Field(car, "m_SteerHelper"), 4);
    Assert.All(car.GetWheelColliders(), w => Assert.Equal(0.2f, w.suspensionDistance, 4));
    Assert.Equal(CarDriveType.RearWheelDrive, Field(car, "m_CarDriveType"));
    Assert.Equal(1200, car.GetComponent<Rigidbody>().mass);
    foreach (var ai in Player.cars.OfType<ControllerAI>())
    {
      var info = ai.GetComponent<CarInfo>();
      // AI top speed comes from their own CarInfo as 150 + 30 × speed, and their mass stays 1000
      // against the player's 1200.
      Assert.Equal(150 + 30 * info.speed, ai.car.MaxSpeed);
      Assert.Equal(1000, ai.car.GetComponent<Rigidbody>().mass);
    }
  }

  [Fact]
  public void VisitAcceptsAWindowAheadAndCountsALapOnlyAfterFiveSeconds()
  {
    Play.Load(2);
    Play.Do("wait 0.1");
    // points[k] is waypoint k + 1, with the lap waypoint last.
    var points = OneLap().ToList();
    // From the lap waypoint, waypoint 7 is too far ahead and is ignored, while waypoint 5 is
    // accepted.
    Player.Visit(points[6]);
    Assert.Same(LapPoint, Player.current);
    Player.Visit(points[4]);
    Assert.Equal(5, Player.current.index);
    // Going back to waypoint 3 or jumping 7 ahead to waypoint 12 both leave current at 5. Waypoint
    // 10, five ahead, is accepted.
    Player.Visit(points[2]);
    Player.Visit(points[11]);
    Assert.Equal(5, Player.current.index);
    Player.Visit(points[9]);
    Assert.Equal(10, Player.current.index);
  }
}
