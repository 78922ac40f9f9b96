// Plain stand-in for the ad service SDK (Heyzap): no network and no real ads. After Start, Fetch
// readies one ad of its kind; Show prints that the ad was shown and uses it up.
using System;

namespace Heyzap
{
  public static class HeyzapAds
  {
    internal static bool started;
    public static void Start(string publisherId, int options) { started = true; }
  }

  public static class HZVideoAd
  {
    static bool ready;
    public static void Fetch() { ready = HeyzapAds.started; }
    public static bool IsAvailable(string zone) { return ready; }
    public static void Show() { ready = false; Console.WriteLine("[ad shown: video]"); }
  }

  public static class HZIncentivizedAd
  {
    static bool ready;
    public static void Fetch() { ready = HeyzapAds.started; }
    public static bool IsAvailable(string zone) { return ready; }
    public static void Show() { ready = false; Console.WriteLine("[ad shown: rewarded video]"); }
  }
}
