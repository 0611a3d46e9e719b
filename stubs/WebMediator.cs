// Stand-in for the native ad and consent plug-in (WebMediator). Nothing is shown: each call prints
// what it was asked and, like the native SDK, answers through Manager's callbacks by SendMessage to
// the object named "Manager".
using System;
using System.Globalization;
using UnityEngine;

public static class WebMediator
{
    private static readonly string[] EEA = {
        "AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE", "GR", "HU", "IE", "IT", "LV", "LI", "LT",
        "LU", "MT", "NL", "NO", "PL", "PT", "RO", "SK", "SI", "ES", "SE", "IS",
    };

    private static void Answer(string callback, object value = null)
    {
        GameObject manager = GameObject.Find("Manager");
        if (manager != null) manager.SendMessage(callback, value);
    }

    public static void Install(bool debug) { Debug.Log("WebMediator.Install(" + debug + ")"); }

    public static void ShowBanner() { Debug.Log("WebMediator.ShowBanner"); }

    public static void LoadInterstitial()
    {
        Debug.Log("WebMediator.LoadInterstitial");
        Answer("interstitialAdLoaded", "");
    }

    public static void ShowInterstitial()
    {
        Debug.Log("WebMediator.ShowInterstitial");
        Answer("interstitialAdShowed", "");
    }

    public static void LoadVideo()
    {
        Debug.Log("WebMediator.LoadVideo");
        Answer("videoAdLoaded");
    }

    public static void PlayVideo()
    {
        Debug.Log("WebMediator.PlayVideo");
        Answer("videoAdPlayed");
    }

    // From the machine's region.
    public static bool IsEEA()
    {
        bool eea = Array.IndexOf(EEA, RegionInfo.CurrentRegion.TwoLetterISORegionName) >= 0;
        Debug.Log("WebMediator.IsEEA: " + eea);
        return eea;
    }

    public static void SetConsentForm()
    {
        Debug.Log("WebMediator.SetConsentForm");
        Answer("changedConsentState");
    }

    public static void Quit()
    {
        Debug.Log("WebMediator.Quit");
        Application.Quit();
    }
}
