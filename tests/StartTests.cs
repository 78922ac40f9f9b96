/*
 * Takes one path from the menu through the shop and the play button to the race HUD, checking the
 * shop text, the race scene load and the HUD's starting lap and place text.
 */
using Xunit;

public class StartTests
{
  [Fact]
  public void MenuClicksThroughTheShopToTheTrackHud()
  {
    Play.Load(0);
    Play.Do("click Shop", "click Next", "show");
    Assert.Contains("CarName: Racer\nMoney: 1500\nCost: 2000", Play.Output.ToString());
    Play.Do("click CloseShop", "click Play", "wait 2.1", "show");
    Assert.Contains("[scene 2 loaded]", Play.Output.ToString());
    Assert.Contains("Laps: 0 / 2\nPlace: 1 / 4\nBestTime: 00:00.00", Play.Output.ToString());
  }
}
