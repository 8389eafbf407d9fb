// Stand-in for the native interstitial-ads library behind AdsLibManager (static Init, CacheInterstitial,
// ShowCachedInterstitial, each given the name of the GameObject that receives the callbacks). As the
// native plugin does (UnitySendMessage), it answers a frame later by
// GameObject.Find(name).SendMessage(method, message): OnInitSucceeded, OnCacheInterstitialSucceeded /
// OnCacheInterstitialFailed, OnInterstitialDismissed. An interstitial always caches; each show is recorded.
using System.Collections.Generic;
using UnityEngine;
using StandIns;

public static class AdsLibManager
{
    static bool initialized;
    static bool cached;

    /// <summary>Every interstitial shown, by the time (Time.time) it was shown.</summary>
    public static readonly List<float> Shown = new List<float>();

    public static void Init(string callbackObject)
    {
        initialized = true;
        Send(callbackObject, "OnInitSucceeded", "initialized");
    }

    public static void CacheInterstitial(string callbackObject)
    {
        if (!initialized)
        {
            Send(callbackObject, "OnCacheInterstitialFailed", "not initialized");
            return;
        }
        cached = true;
        Send(callbackObject, "OnCacheInterstitialSucceeded", "cached");
    }

    public static void ShowCachedInterstitial(string callbackObject)
    {
        if (!cached)
        {
            Debug.Log("AdsLib: no cached interstitial to show");
            return;
        }
        cached = false;
        Shown.Add(Time.time);
        Send(callbackObject, "OnInterstitialDismissed", "dismissed");
    }

    static void Send(string objectName, string method, string message)
    {
        NextFrame.Run(() =>
        {
            GameObject target = GameObject.Find(objectName);
            if (target == null)
                Debug.Log("AdsLib: no GameObject named " + objectName + " for " + method);
            else
                target.SendMessage(method, message);
        });
    }
}
