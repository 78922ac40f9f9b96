// The game's scenes, built in code as the engine would load them from its scene files (which are
// not written): 0 menu, 1 ads loader, 2 track. Objects, fields and wiring only; the game logic is
// the scripts' own. Art is left out: images are blank.
using System;
using System.Collections.Generic;
using CnControls;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

public static class Scenes
{
  /// <summary>The track's waypoints lie on a circle of this radius, at this height.</summary>
  public const float Radius = 80, Height = -20;

  /// <summary>
  /// Register must run before the first Engine.Load. Load looks up the builder by index, and an
  /// index with no entry throws KeyNotFoundException.
  /// </summary>
  public static void Register()
  {
    Engine.Scenes[0] = Menu;
    Engine.Scenes[1] = () => Obj("AdsLevel", null, typeof(AdsLevel));
    Engine.Scenes[2] = Track;
  }

  /// <summary>
  /// With a null parent the object is a root; SetParent with false keeps its local position at zero
  /// under a parent. While a builder runs, Engine.building holds back Awake and OnEnable, so fields
  /// set on a component after it is added are in place before it wakes.
  /// </summary>
  static GameObject Obj(string name, Transform parent, params Type[] types)
  {
    var g = new GameObject(name, types);
    g.transform.SetParent(parent, false);
    return g;
  }

  static Transform Point(string name, Transform parent, float x, float y, float z)
  {
    var t = Obj(name, parent).transform;
    t.localPosition = new Vector3(x, y, z);
    return t;
  }

  /// <summary>A UI object at (x, y) in its parent, size × size around its centre.</summary>
  static T Ui<T>(string name, Transform parent, float x = 0, float y = 0, float size = 0) where T : Component
  {
    // Passing RectTransform makes the constructor use it as the transform, which the cast below
    // relies on. Example: Ui<Touchpad>(..., 640, 400, 600) sits at (640, 400) in the canvas and is
    // 600 × 600; leaving size out gives zero size.
    var g = Obj(name, parent, typeof(RectTransform), typeof(T));
    var r = (RectTransform)g.transform;
    r.anchoredPosition = new Vector2(x, y);
    r.sizeDelta = new Vector2(size, size);
    return g.GetComponent<T>();
  }

  /// <summary>
  /// Program's click command finds buttons through GameObject.Find, which takes the first active
  /// object of that name. The garage's buttons carry a Garage prefix so they never share a name
  /// with the shop's Next, Prev and Reward.
  /// </summary>
  static Button Click(string name, Transform parent, UnityAction action)
  {
    var button = Ui<Button>(name, parent);
    button.onClick.AddListener(action);
    return button;
  }

  /// <summary>
  /// Program's show prints one star per active child, so each row holds five Image slots.
  /// </summary>
  static StarLikeDisplay Stars(string name, Transform parent)
  {
    var row = Ui<StarLikeDisplay>(name, parent);
    for (int i = 0; i < 5; i++) Ui<Image>("Star", row.transform);
    return row;
  }

  static void Events(GameObject panel, UnityAction onEnable, UnityAction onDisable)
  {
    var events = panel.AddComponent<EventOnEnable>();
    events.onEnable = new EventOnEnable.EventType();
    events.onDisable = new EventOnEnable.EventType();
    events.onEnable.AddListener(onEnable);
    events.onDisable.AddListener(onDisable);
  }

  /// <summary>
  /// CameraManager's two lists run in parallel. Index 0 is the menu view, whose point matches the
  /// camera's starting position, and index i + 1 is the view of car i, added in the loop.
  /// </summary>
  static void Menu()
  {
    var camera = Obj("Camera", null, typeof(Camera), typeof(AudioListener), typeof(SelfScreen), typeof(CubemapCapturer), typeof(TransformFollowAndSee));
    camera.transform.position = new Vector3(0, 3, -12);
    var views = Obj("CameraManager", null, typeof(CameraManager)).GetComponent<CameraManager>();
    views.camera = camera.GetComponent<TransformFollowAndSee>();
    views.cameraPositions = new List<Transform> { Point("MenuView", null, 0, 3, -12) };
    views.seePositions = new List<Transform> { Point("MenuLook", null, 0, 0, 0) };
    var shop = Obj("ShopManager", null, typeof(ShopManager)).GetComponent<ShopManager>();
    shop.manager = views;
    shop.bases = new List<InputRotate>();
    shop.cars = new CarData[3];
    string[] names = { "Rookie", "Racer", "Rally" };
    int[] costs = { -1, 2000, 5000 };
    for (int i = 0; i < 3; i++)
    {
      // Stands sit 6 apart: x = i × 6 - 6 gives -6, 0 and 6 for cars 0 to 2. Each car view is 6
      // behind and 2 above its stand.
      var stand = Point("Stand" + i, null, i * 6 - 6, 0, 0).gameObject;
      var info = stand.AddComponent<CarInfo>();
      // Acceleration and speed are 1, 2 and 3. Suspension 2 - i % 2 gives 2, 1, 2, and control 2 +
      // i / 2, with integer division, gives 2, 2, 3. The cast gives front, rear and four-wheel
      // drive, in CarDriveType's order.
      info.acceleration = info.speed = i + 1;
      info.suspension = 2 - i % 2;
      info.control = 2 + i / 2;
      info.drive = (CarDriveType)i;
      info.color = info.carModel = i;
      var turn = stand.AddComponent<InputRotate>();
      turn.sense = 1;
      turn.enabled = i == 0;
      shop.bases.Add(turn);
      // Car i's data, stand and InputRotate share index i in their lists, and its views sit at
      // index i + 1.
      shop.cars[i] = new CarData { name = names[i], info = info, cost = costs[i], index = i };
      views.cameraPositions.Add(Point("CarView" + i, null, i * 6 - 6, 2, -6));
      views.seePositions.Add(Point("CarLook" + i, null, i * 6 - 6, 0.5f, 0));
    }
    var showpiece = Point("Trophy", null, 0, 1, 4).gameObject.AddComponent<PersistentMove>();
    showpiece.rotationSpeed = 90;
    showpiece.bobbingSpeed = 2;
    showpiece.bobbingHeight = 0.5f;
    var switcher = Obj("LevelSwitcher", null, typeof(LevelSwitcher)).GetComponent<LevelSwitcher>();

    var canvas = Obj("Canvas", null, typeof(RectTransform), typeof(Canvas)).transform;
    // Engine.Step calls Process on the first active EventSystem it finds, so a scene without one
    // gets no Process call.
    Obj("EventSystem", null, typeof(EventSystem));
    Ui<Touchpad>("Touchpad", canvas, 640, 400, 600).gameObject.AddComponent<TouchpadInputHelper>();
    var main = Ui<RectTransform>("MainPanel", canvas);
    var shopPanel = Ui<RectTransform>("ShopPanel", canvas);
    var garage = Ui<CarSelectMenu>("GaragePanel", canvas);
    Events(main.gameObject, switcher.MuteUpdate, () => { });
    Click("Play", main, () => switcher.LoadLevel(1));
    Click("Shop", main, () => shopPanel.gameObject.SetActive(true));
    Click("Garage", main, () => garage.gameObject.SetActive(true));
    Click("Quit", main, switcher.Quit);
    Click("ResetProgress", main, switcher.ResetPlayerPrefs);
    Click("Review", main, switcher.Review);
    Click("MoreApps", main, switcher.MoreApps);
    // Both variables are declared before either lambda so each button's listener can hide itself
    // and show the other. Both are assigned before any click can run.
    GameObject soundOn = null, soundOff = null;
    soundOff = Click("SoundOff", main, () => { switcher.MuteToggle(false); soundOff.SetActive(false); soundOn.SetActive(true); }).gameObject;
    soundOn = Click("SoundOn", main, () => { switcher.MuteToggle(true); soundOn.SetActive(false); soundOff.SetActive(true); }).gameObject;
    soundOff.AddComponent<MuteSounds>().enabler = true;
    soundOn.AddComponent<MuteSounds>();

    // Opening the shop calls shop.Show; closing it puts the camera back on view 0, the menu view.
    Events(shopPanel.gameObject, shop.Show, () => views.Place(0));
    shop.name = Ui<Text>("CarName", shopPanel);
    shop.money = Ui<Text>("Money", shopPanel);
    shop.cost = Ui<Text>("Cost", shopPanel);
    shop.acc = Stars("Acceleration", shopPanel);
    shop.spd = Stars("Speed", shopPanel);
    shop.sus = Stars("Suspension", shopPanel);
    shop.str = Stars("Control", shopPanel);
    shop.locker = Ui<Image>("Locker", shopPanel).gameObject;
    Click("Next", shopPanel, shop.NextCar);
    Click("Prev", shopPanel, shop.PrevCar);
    Click("Buy", shopPanel, shop.BuySelected);
    Click("Reward", shopPanel, shop.RewardMoney);
    Click("CloseShop", shopPanel, () => shopPanel.gameObject.SetActive(false));
    // Hiding a panel during a build sends no OnDisable, because Engine.Activate returns early
    // while building. Load then wakes only components active in the hierarchy, so the panel's
    // scripts first wake when it is shown.
    shopPanel.gameObject.SetActive(false);

    var g = garage.transform;
    garage.manager = shop;
    garage.name = Ui<Text>("GarageCarName", g);
    garage.money = Ui<Text>("GarageMoney", g);
    garage.acc = Stars("GarageAcceleration", g);
    garage.spd = Stars("GarageSpeed", g);
    garage.sus = Stars("GarageSuspension", g);
    garage.str = Stars("GarageControl", g);
    // There are four upgrade slots, one for each GradeType value 0 to 3, named by that value's
    // ToString. The upgrade buttons get no listener here.
    garage.upgradeCosts = new Text[4];
    garage.gradeButtons = new Button[4];
    for (int i = 0; i < 4; i++)
    {
      garage.upgradeCosts[i] = Ui<Text>((GradeType)i + "Cost", g);
      garage.gradeButtons[i] = Ui<Button>("Upgrade" + (GradeType)i, g);
    }
    Click("GarageNext", g, garage.NextCar);
    Click("GaragePrev", g, garage.PrevCar);
    Click("Select", g, garage.Commit);
    Click("GarageReward", g, garage.RewardMoney);
    Click("CloseGarage", g, () => garage.gameObject.SetActive(false));
    garage.gameObject.SetActive(false);
  }

  static void Track()
  {
    var start = Obj("StartManager", null, typeof(StartManager)).GetComponent<StartManager>();
    // The slots straddle the lap waypoint at (80, -20, 0). x alternates 77.5 and 82.5, with the
    // first pair at z 0 and the second pair 5 behind at z -5.
    for (int i = 0; i < 4; i++) Point("Slot" + i, start.transform, Radius + (i % 2 == 0 ? -2.5f : 2.5f), Height, i < 2 ? 0 : -5);
    var models = Obj("CarModels", null);
    for (int i = 0; i < 3; i++)
    {
      var car = Obj("Car" + i, models.transform, typeof(Rigidbody), typeof(BoxCollider), typeof(CarController));
      // With this mass and the controller's default torque, full throttle on four-wheel drive adds
      // 2500 / 0.4 / 1000 × 0.02 = 0.125 m/s per step.
      car.GetComponent<Rigidbody>().mass = 1000;
      car.GetComponent<BoxCollider>().size = new Vector3(2, 1, 4);
      for (int w = 0; w < 4; w++) Obj("Wheel" + w, car.transform, typeof(WheelCollider));
      Obj("PuffSmoke", car.transform);
      // Inactive models fail Engine's Running check, so they take no part in physics, triggers or
      // updates.
      car.SetActive(false);
    }

    // Waypoints 1..34 run around the circle; the lap waypoint 35 is the first child of "Start",
    // beside the start slots. Waypoints 11..20 branch into an inside and an outside lane.
    var track = Obj("Track", null, typeof(Track)).GetComponent<Track>();
    track.segments = new List<TrackSegment>();
    Func<string, float, int, int, TrackSegment> segment = (name, radius, first, last) =>
    {
      var s = Obj(name, track.transform, typeof(TrackSegment)).GetComponent<TrackSegment>();
      s.nextTrack = new List<TrackSegment>();
      for (int i = first; i <= last; i++)
      {
        float angle = 2 * Mathf.PI * i / 35;
        var point = Point("Waypoint", s.transform, radius * (float)Math.Cos(angle), Height, radius * Mathf.Sin(angle)).gameObject;
        var waypoint = point.AddComponent<Waypoint>();
        waypoint.index = i == 0 ? 35 : i;
        waypoint.isLap = i == 0;
        var box = point.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // A car's 2 × 1 × 4 box overlaps this 12 × 10 × 12 trigger while the centres are less than
        // 7 apart in x, 5.5 in y and 8 in z. OnTriggerEnter fires once, when the overlap begins.
        box.size = new Vector3(12, 10, 12);
      }
      return s;
    };
    // The inside and outside lanes lie at radius 74 and 86 and carry the same indices, 11 to 20.
    TrackSegment straight = segment("Start", Radius, 0, 10), inside = segment("Inside", Radius - 6, 11, 20);
    TrackSegment outside = segment("Outside", Radius + 6, 11, 20), back = segment("Back", Radius, 21, 34);
    // The segments form a loop: Start leads to both lanes, each lane leads to Back, and Back leads
    // to Start.
    straight.nextTrack.AddRange(new[] { inside, outside });
    inside.nextTrack.Add(back);
    outside.nextTrack.Add(back);
    back.nextTrack.Add(straight);

    var camera = Obj("Camera", null, typeof(Camera), typeof(AudioListener)).GetComponent<Camera>();
    var canvas = Obj("Canvas", null, typeof(RectTransform), typeof(Canvas)).transform;
    Obj("EventSystem", null, typeof(EventSystem));
    var game = Obj("GameController", null, typeof(GameController), typeof(GUIController)).GetComponent<GameController>();
    var hud = game.guiValues = game.GetComponent<GUIController>();
    hud.lapsText = Ui<Text>("Laps", canvas);
    hud.placeText = Ui<Text>("Place", canvas);
    hud.bestTimeText = Ui<Text>("BestTime", canvas);
    hud.speedSlider = Ui<Slider>("Speed", canvas);
    // The event is created before the two listeners added below. They run in the order added: the
    // finish list first, then the player's Finished.
    game.finishEvent = new GameController.FinishEventType();

    var player = Obj("Player", null, typeof(PlayerComponentTemplate)).GetComponent<PlayerComponentTemplate>();
    Point("Seat", player.transform, 0, 3, -8);
    Point("Look", player.transform, 0, 1, 4);
    player.CarModels = models;
    player.track = track;
    player.camera = camera;
    player.slider = PositionSlider("PlayerPosition", canvas);
    start.player = player;
    // Three AI entries plus the player match the four start slots built above.
    start.cars = new AIControllerTemplate[3];
    for (int i = 0; i < 3; i++)
    {
      var ai = Obj("AI" + (i + 1), null, typeof(AIControllerTemplate), typeof(CarInfo));
      var template = start.cars[i] = ai.GetComponent<AIControllerTemplate>();
      template.CarModels = models;
      template.track = track;
      template.player = player;
      template.slider = PositionSlider("AI" + (i + 1) + "Position", canvas);
      var info = ai.GetComponent<CarInfo>();
      // AI speed is 0, 1 and 2 and control is 3. Colors run 1 to 3, following the menu cars' 0 to
      // 2.
      info.acceleration = info.suspension = 1;
      info.speed = i;
      info.control = 3;
      info.drive = CarDriveType.FourWheelDrive;
      info.color = i + 1;
    }

    var finish = Ui<FinishList>("FinishList", canvas);
    finish.listStack = Ui<RectTransform>("Results", finish.transform).gameObject;
    finish.recordTemplate = Ui<RectTransform>("Record", finish.transform).gameObject;
    Ui<Text>("Line", finish.recordTemplate.transform);
    finish.recordTemplate.SetActive(false);
    finish.money = Ui<Text>("Prize", finish.transform);
    finish.gameObject.SetActive(false);
    game.finishEvent.AddListener(finish.Show);
    game.finishEvent.AddListener(cars => player.Finished());

    var wheel = Ui<WheelJoystick>("Wheel", canvas, 200, 150);
    wheel.JoystickBase = Ui<Image>("WheelBase", wheel.transform, 0, 0, 300);
    wheel.Stick = Ui<Image>("WheelStick", wheel.transform, 0, 0, 100);
    var joystick = Ui<SensitiveJoystick>("Joystick", canvas, 640, 150);
    Ui<Image>("JoystickBase", joystick.transform, 0, 0, 200);
    joystick.Stick = Ui<Image>("JoystickStick", joystick.transform, 0, 0, 80);
    var dpad = Ui<Dpad>("Dpad", canvas, 1100, 150);
    // Both arrows keep DpadAxis's default axis name, Vertical. CnInputManager.GetAxis returns the
    // first nonzero one: 1 while Up is held, -1 while Down is.
    dpad.DpadAxis = new[] { Arrow("Up", dpad, 60, 1), Arrow("Down", dpad, -60, -1) };
    dpad.gameObject.AddComponent<DpadInputHelper>();

    var switcher = Obj("LevelSwitcher", null, typeof(LevelSwitcher)).GetComponent<LevelSwitcher>();
    var pause = Ui<TimeStopper>("PausePanel", canvas).gameObject;
    // ResetCar and Pause sit on the canvas, while Resume and Menu are inside the pause panel.
    // GameObject.Find therefore reaches Resume and Menu only while the panel is shown.
    Click("ResetCar", canvas, player.Reset);
    Click("Pause", canvas, () => pause.SetActive(true));
    Click("Resume", pause.transform, () => pause.SetActive(false));
    Click("Menu", pause.transform, () => switcher.LoadLevel(0));
    pause.SetActive(false);
  }

  static SliderPositionDisplay PositionSlider(string name, Transform parent)
  {
    var slider = Ui<SliderPositionDisplay>(name, parent);
    Ui<Image>("Handle", Ui<RectTransform>("Handle Slide Area", slider.transform));
    return slider;
  }

  static DpadAxis Arrow(string name, Dpad dpad, float y, float value)
  {
    // Each arrow is a 100 × 100 UI square at height y in the Dpad, with value as its
    // AxisMultiplier.
    var arrow = Ui<DpadAxis>(name, dpad.transform, 0, y, 100);
    arrow.AxisMultiplier = value;
    return arrow;
  }
}
