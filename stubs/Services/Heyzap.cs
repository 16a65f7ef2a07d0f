// Stand-in for the ad network's plug-in (not the ad service): no ad is fetched or shown; each
// show is printed, and a rewarded ad is always ready and counts as watched.
using System;

namespace Heyzap
{
    /// <summary>
    /// Full-screen ads between rounds.
    /// </summary>
    public static class HZInterstitialAd
    {
        public static void Show()
        {
            Console.WriteLine("ad: interstitial shown");
        }
    }

    /// <summary>
    /// Rewarded ads: the listener that the game registers hears when one was watched.
    /// </summary>
    public static class HZIncentivizedAd
    {
        private static Action onWatched;

        public static void SetDisplayListener(Action listener)
        {
            onWatched = listener;
        }

        public static bool IsAvailable()
        {
            return true;
        }

        public static void Show()
        {
            Console.WriteLine("ad: rewarded ad watched");
            if (onWatched != null) onWatched();
        }
    }
}
