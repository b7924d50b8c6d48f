// Stand-in for the ad network (Unity Ads, not rebuilt here): it shows nothing and writes one line
// saying that an ad was shown.
using System;

namespace UnityEngine.Advertisements {
    public static class Advertisement {
        public static int shown;

        public static void Show () {
            shown++;
            Console.WriteLine("Advertisement: an interstitial ad was shown");
        }
    }
}
