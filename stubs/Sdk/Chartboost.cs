// Stand-in for the Chartboost ad SDK (ChartboostSDK): no ad network here. It logs what it is asked;
// a cached interstitial is shown once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public enum CBLocation
    {
        Default,
    }

    public enum CBImpressionError
    {
        NoAdFound,
    }

    public static class Chartboost
    {
        private static readonly HashSet<CBLocation> s_Cached = new HashSet<CBLocation>();

        /// <summary>
        /// Raised when a show finds no cached ad.
        /// </summary>
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

        public static void cacheInterstitial(CBLocation location)
        {
            Debug.Log("Chartboost: cacheInterstitial " + location);
            s_Cached.Add(location);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return s_Cached.Contains(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            Debug.Log("Chartboost: showInterstitial " + location);
            if (!s_Cached.Remove(location))
            {
                didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
            }
        }
    }
}
