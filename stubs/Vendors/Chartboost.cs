// Stand-in for the Chartboost ad SDK: a plain ad service with no network. An ad shows only if it was cached first,
// and every step is logged.
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public enum CBImpressionError { Internal, NoAdFound }

    public class CBLocation
    {
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public static readonly CBLocation Default = new CBLocation("Default");
        public override string ToString() => name;
    }

    public static class Chartboost
    {
        static readonly HashSet<string> cached = new HashSet<string>();

        static void Cache(string kind, CBLocation location)
        {
            cached.Add(kind + location);
            Debug.Log("Chartboost: " + kind + " cached at " + location);
        }

        static void Show(string kind, CBLocation location)
        {
            if (cached.Remove(kind + location)) Debug.Log("Chartboost: " + kind + " shown at " + location);
            else Debug.Log("Chartboost: no " + kind + " cached at " + location);
        }

        public static void cacheInterstitial(CBLocation location) => Cache("interstitial", location);
        public static void showInterstitial(CBLocation location) => Show("interstitial", location);
        public static void cacheMoreApps(CBLocation location) => Cache("more apps", location);
        public static void showMoreApps(CBLocation location) => Show("more apps", location);
    }
}
