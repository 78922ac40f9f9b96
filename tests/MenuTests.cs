/*
 * Drives the menu scene (scene 0) through the shop, garage, play and settings buttons with text
 * commands, then checks what "show" prints, components found by name and values saved in
 * PlayerPrefs. Each test starts with Play.Load, which clears PlayerPrefs, seeds the given keys and
 * starts a fresh output capture. Engine.Load(0) reloads the scene but keeps both the saved prefs
 * and the output, which is how persistence across a reload is checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
  /// <summary>
  /// A missing object comes back from GameObject.Find as null and converts to false through
  /// UnityEngine.Object's implicit bool operator.
  /// </summary>
  static bool Shown(string name) { return GameObject.Find(name); }

  [Fact]
  public void ShopBrowsesWrapsAndBuysWithSavedMoney()
  {
    Play.Load(0);
    // With no seeded prefs, Prev from the first car wraps to the third stand. That car costs 5000
    // against the starting balance of 1500.
    Play.Do("click Shop", "click Prev", "show");
    Assert.Contains("CarName: Rally\nMoney: 1500\nCost: 5000\nAcceleration: ***\nSpeed: ***", Play.Output.ToString());
    // The camera's follow target switches to the view point of the car being browsed.
    Assert.Equal("CarView2", Play.Find<TransformFollowAndSee>("Camera").position.name);
    // Only the browsed stand's InputRotate is enabled, so swipes turn only that car.
    Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => Play.Find<InputRotate>("Stand" + i).enabled));
    // Buying the 5000 car with 1500 fails, and Next wraps back to the first car. Neither Buy
    // spends anything.
    Play.Do("click Buy", "click Next", "click Buy");
    Assert.Equal(1500, Play.Find<ShopManager>("ShopManager").MoneyCount);
    // Next reaches car 1, which costs 2000; buying it with 1500 leaves Locker active.
    Play.Do("click Next", "click Buy");
    Assert.True(Shown("Locker"));
    // Reward, Buy, Reward ends with car 1 owned and 500 left after its 2000 cost is paid. Locker
    // is then hidden.
    Play.Do("click Reward", "click Buy", "click Reward");
    Assert.Equal(500, PlayerPrefs.GetInt("Money"));
    Assert.Equal(1, PlayerPrefs.GetInt("Has1"));
    Assert.False(Shown("Locker"));
    // A reload keeps the purchase: car 1 now prints Cost -1 as owned, and the balance stays 500.
    Engine.Load(0);
    Play.Do("click Shop", "click Next", "show");
    Assert.Contains("CarName: Racer\nMoney: 500\nCost: -1", Play.Output.ToString());
    Assert.False(Shown("Locker"));
  }

  [Fact]
  public void GarageUpgradesOwnedCarsAndSelectSavesTheCarForTheRace()
  {
    // Seeding Money=7000 and Has2=1 gives the garage a second owned car and enough money for two
    // acceleration grades.
    Play.Load(0, "Money=7000", "Has2=1");
    // The garage opens on car 2. Next shows Rookie, and Prev returns to car 2 before the upgrades.
    Play.Do("click Garage", "click CloseGarage", "click Garage", "show");
    Assert.Contains("GarageCarName: Rally", Play.Output.ToString());
    Play.Do("click GarageNext", "show", "click GaragePrev");
    Assert.Contains("GarageCarName: Rookie", Play.Output.ToString());
    // The first acceleration grade costs 2000 (7000 to 5000) and adds one star to the three base
    // stars. The next grade costs 5000.
    Play.Do("click UpgradeAccel", "show");
    Assert.Equal(1, PlayerPrefs.GetInt("Grade2_Accel"));
    Assert.Contains("GarageMoney: 5000\nGarageAcceleration: ****\n", Play.Output.ToString());
    Assert.Contains("AccelCost: 5000\n", Play.Output.ToString());
    // The second grade spends the remaining 5000. UpgradeSpeed with 0 money saves no key, and at
    // grade 2 the acceleration button and its cost are hidden.
    Play.Do("click UpgradeAccel", "click UpgradeSpeed", "show");
    Assert.Equal(2, PlayerPrefs.GetInt("Grade2_Accel"));
    Assert.False(PlayerPrefs.HasKey("Grade2_Speed"));
    Assert.False(Shown("UpgradeAccel") || Shown("AccelCost"));
    Assert.Contains("GarageMoney: 0\nGarageAcceleration: *****\nGarageSpeed: ***", Play.Output.ToString());
    // Select stores the car's base ratings: SelectedAccel is 3 although five stars show. Grades
    // stay in the Grade2_ keys. The 2.1 s wait covers the trip through the ads scene, and the 0.02
    // s step lets the race spawn its cars.
    Play.Do("click Select", "click CloseGarage", "click Play", "wait 2.1", "wait 0.02");
    Assert.Equal(new[] { 2, 3, 3, 2, 3, 2 }, new[] { "SelectedCar", "SelectedAccel", "SelectedSpeed", "SelectedSusp", "SelectedSteer", "SelectedDrive" }.Select(k => PlayerPrefs.GetInt(k)));
    var car = Play.Find<PlayerTrackController>("Player").car;
    Assert.Equal("Car2(Clone)", car.name);
    // 240 = 150 + 30 × 3 for speed 3, the same formula the AI cars use in RaceTests.
    Assert.Equal(240, car.MaxSpeed);
  }

  [Fact]
  public void PlayAndMenuGoThroughTheAdsSceneAlsoAfterAFinishedRace()
  {
    Play.Load(0);
    // At 1.9 s the target level is already saved as 2, but scene 2 has not loaded yet.
    Play.Do("click Play", "wait 1.9");
    Assert.Equal(2, PlayerPrefs.GetInt("LevelToLoad"));
    Assert.DoesNotContain("[scene 2", Play.Output.ToString());
    // By 2.1 s the ads scene has loaded, shown a video and handed over to scene 2, in that order.
    Play.Do("wait 0.2");
    Assert.Contains("[scene 1 loaded]\n[ad shown: video]\n[scene 2 loaded]", Play.Output.ToString());
    // A timeScale of 0, as left by a finished race, must not stop the return to the menu.
    Time.timeScale = 0;
    Play.Do("click Pause", "click Menu", "wait 2.1");
    Assert.EndsWith("[scene 1 loaded]\n[ad shown: video]\n[scene 0 loaded]\n", Play.Output.ToString());
    // LevelToLoad is overwritten with 0, so the ads scene leads back to the menu.
    Assert.Equal(0, PlayerPrefs.GetInt("LevelToLoad"));
  }

  [Fact]
  public void SettingsSaveSoundResetProgressOpenAddressesAndQuit()
  {
    // Money=99 is seeded only so ResetProgress can be seen removing it.
    Play.Load(0, "Money=99");
    Play.Do("click SoundOff");
    // The choice is saved as SettingsSound=0 and applied by disabling the camera's AudioListener
    // and swapping the two buttons.
    Assert.Equal(0, PlayerPrefs.GetInt("SettingsSound"));
    Assert.False(Play.Find<AudioListener>("Camera").enabled);
    Assert.True(Shown("SoundOn") && !Shown("SoundOff"));
    // After a reload, the saved setting is applied again at scene start.
    Engine.Load(0);
    Assert.False(Play.Find<AudioListener>("Camera").enabled);
    Assert.True(Shown("SoundOn") && !Shown("SoundOff"));
    Play.Do("click SoundOn", "click ResetProgress", "click Review", "click MoreApps", "click Quit");
    Assert.True(Play.Find<AudioListener>("Camera").enabled);
    // ResetProgress removes both Money and SettingsSound, yet Laps reads 2 afterwards.
    Assert.False(PlayerPrefs.HasKey("Money") || PlayerPrefs.HasKey("SettingsSound"));
    Assert.Equal(2, PlayerPrefs.GetInt("Laps"));
    // Review and MoreApps each print one store page to open, Review first.
    Assert.Contains("[open market://details?id=com.bribetia.roadrally]\n[open market://search?q=pub:bribetia]", Play.Output.ToString());
    Assert.True(Application.quitting);
    // Application.quitting is shared static state, so it is cleared before later tests run.
    Application.quitting = false;
  }
}
