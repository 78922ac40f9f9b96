/*
 * Drives game scenes through Play.Load and scripted Play.Do steps (keys, clicks, waits), then
 * finds objects by name with Play.Find and checks what the helpers did. The checks cover
 * screenshot and cubemap PNG files in the working folder, a camera easing to and facing its
 * target, a bobbing and turning showpiece, pausing through Time.timeScale, and the shop panel's
 * text, stars and camera view.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class HelperTests
{
  /// <summary>
  /// The working folder, where the screenshot and cubemap files are written.
  /// </summary>
  static readonly string Folder = Application.persistentDataPath + "/";

  /// <summary>Reads and deletes a PNG file; returns its width and height.</summary>
  static int[] PngSize(string path)
  {
    byte[] png = File.ReadAllBytes(path);
    // The file is deleted before any check, so it is removed even when an assertion fails.
    File.Delete(path);
    Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[..4]);
    // Width and height are big-endian ints at bytes 16 and 20; only their low two bytes are read,
    // which is enough for sizes up to 65535. For example, 2048 is stored with byte 18 = 8 and byte
    // 19 = 0, giving 8 << 8 | 0.
    return new[] { png[18] << 8 | png[19], png[22] << 8 | png[23] };
  }

  /// <summary>
  /// Returns the cosine of the angle between a and b, not degrees. It gives 1 when they point the
  /// same way, so the tests compare it with 1.
  /// </summary>
  static float Angle(Vector3 a, Vector3 b) { return Vector3.Dot(a.normalized, b.normalized); }

  [Fact]
  public void F11WritesANumberedScreenshot()
  {
    Play.Load(0, "LastScreenshot=4");
    Play.Do("key F11");
    // The file number comes from the stored LastScreenshot value of 4, and the counter is then
    // saved as 5.
    Assert.Equal(new[] { 2048, 1536 }, PngSize(Folder + "screen4.png"));
    Assert.Equal(5, PlayerPrefs.GetInt("LastScreenshot"));
  }

  [Fact]
  public void F8WritesSixCubemapFaces()
  {
    Play.Load(0);
    Play.Do("key F8");
    // One square file per face, named cube_0 to cube_5.
    for (int i = 0; i < 6; i++) Assert.Equal(new[] { 1024, 1024 }, PngSize(Folder + "cube_" + i + ".png"));
  }

  [Fact]
  public void CameraStartsAtViewZeroThenEasesToTheShownCarAndLooksAtIt()
  {
    Play.Load(0);
    var camera = Play.Find<TransformFollowAndSee>("Camera");
    Assert.Equal("MenuView", camera.position.name);
    Play.Do("click Shop", "click Next", "wait 0.1");
    Assert.Equal("CarView1", camera.position.name);
    // After 0.1 s the camera is only partway there, so just a range of z is checked.
    Assert.InRange(camera.transform.position.z, -11.9f, -6.1f);
    Play.Do("wait 5");
    // After 5 s the camera should sit on its target view to 2 decimal places and face lookAt.
    Assert.Equal(0, (camera.transform.position - camera.position.position).magnitude, 2);
    Assert.Equal(1, Angle(camera.transform.forward, camera.lookAt.position - camera.transform.position), 3);
    Play.Load(2);
    Play.Do("wait 6");
    var template = Play.Find<TransformFollowAndSee>("Player");
    Assert.Null(template.lookAt);
    Assert.Equal(1, Angle(template.transform.forward, template.position.forward), 3);
  }

  [Fact]
  public void ShowpieceBobsAroundItsStartAndTurns()
  {
    Play.Load(0);
    Play.Do("wait 0.5");
    var trophy = Play.Find<Transform>("Trophy");
    // Height is 1 + 0.5·sin(2t); for example, at t = 0.5 it is about 1.42.
    Assert.Equal(1 + 0.5f * Mathf.Sin(2 * Time.time), trophy.position.y, 3);
    // Yaw grows at 90° per second, so after 0.5 s the trophy faces 45° from forward.
    Assert.Equal(1, Angle(trophy.forward, Quaternion.AngleAxis(90 * Time.time, Vector3.up) * Vector3.forward), 3);
  }

  [Fact]
  public void PauseHoldsTheRaceUntilResume()
  {
    Play.Load(2);
    Play.Do("wait 2", "click Pause");
    Assert.Equal(0, Time.timeScale);
    var ai = Play.Find<AIControllerTemplate>("AI1").GetComponent<ControllerAI>().car.transform;
    Vector3 held = ai.position;
    Play.Do("wait 1");
    // With timeScale 0 the AI car must not move at all while the wait runs.
    Assert.Equal(held, ai.position);
    Play.Do("click Resume", "wait 0.1");
    Assert.Equal(1, Time.timeScale);
    Assert.NotEqual(held, ai.position);
  }

  [Fact]
  public void ShopPanelEventsShowTheCarWithItsStarsAndSendTheCameraBack()
  {
    Play.Load(0);
    Play.Do("click Shop", "click Prev");
    Assert.Equal("Rally", Play.Find<UnityEngine.UI.Text>("CarName").text);
    var stars = Play.Find<StarLikeDisplay>("Acceleration").transform;
    // For Rally, the first three of the five acceleration stars are shown and the last two are
    // hidden.
    Assert.Equal(new[] { true, true, true, false, false }, Enumerable.Range(0, 5).Select(i => stars.GetChild(i).gameObject.activeSelf));
    Play.Do("click CloseShop");
    Assert.Equal("MenuView", Play.Find<TransformFollowAndSee>("Camera").position.name);
  }
}
