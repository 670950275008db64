// Stand-in for the AdColony ad SDK: no ad network here. It logs what it is asked; a request is
// filled at once with an ad of that zone.
using System;
using UnityEngine;

namespace AdColony
{
    public class AppOptions
    {
    }

    public class AdOptions
    {
    }

    public class InterstitialAd
    {
        public string ZoneId;
    }

    public static class Ads
    {
        /// <summary>
        /// An ad that is never shown would expire; here none is kept long enough to.
        /// </summary>
        public static event Action<InterstitialAd> OnExpiring
        {
            add { }
            remove { }
        }

        public static event Action<InterstitialAd> OnRequestInterstitial;

        public static void Configure(string appId, AppOptions options, params string[] zoneIds)
        {
            Debug.Log("AdColony: Configure " + appId + " " + string.Join(",", zoneIds));
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            Debug.Log("AdColony: RequestInterstitialAd " + zoneId);
            OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId });
        }

        public static void ShowAd(InterstitialAd ad)
        {
            Debug.Log("AdColony: ShowAd " + ad.ZoneId);
        }
    }
}
