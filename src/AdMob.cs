/*
 * Shows a full-screen interstitial ad before a level loads or the game quits. An ad is shown only
 * when ads aren't disabled, the ad has loaded, and at least adFrequency minutes have passed since
 * the last ad opened or closed. RequestInterstitial must run first (CommonLibrary.Awake calls it);
 * it builds a fresh InterstitialAd and hooks AdOpened and AdClosed, which both store the current
 * time in PlayerPrefs. The Show methods attach a one-off action to AdClosing, so the level load or
 * quit happens when the ad is dismissed, and do it at once when no ad can be shown.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public static class AdMob 
{
    /// <summary>
    /// Minimum gap between ads in whole minutes, compared in canBeShown.
    /// </summary>
    static float adFrequency = 15f;
    /// <summary>
    /// Held in a static field because the AdClosing handler LoadLevel takes no level argument.
    /// </summary>
    static int levelToLoad = 0;
    static InterstitialAd interstitial;
    public static bool InterstitialLoaded
    {
        get
        {
            // False before RequestInterstitial has created an ad, and while it is still loading.
            return interstitial != null && interstitial.IsLoaded();
        }
        private set { }
    }

    public static bool StartingDelayElapsed;
	
    public static void ShowAndLoadLevel(int level)
    {
        levelToLoad = level;
        if (canBeShown())
        {
            interstitial.Show();
            // The handler is attached after Show, and levelToLoad is read only when the ad closes.
            interstitial.AdClosing += LoadLevel;
        }
        else
            Application.LoadLevel(levelToLoad);
    }

    public static void ShowAndQuit()
    {
        if (canBeShown())
        {
            interstitial.AdClosing += QuitGame;
            Show();
        }
        else
        {
            Application.Quit();
        }
    }
    private static void LoadLevel(object sender, EventArgs e)
    {
        // HasProLicense picks asynchronous loading; otherwise the scene loads synchronously.
        if (Application.HasProLicense())
            Application.LoadLevelAsync(levelToLoad);
        else
            Application.LoadLevel(levelToLoad);
    }

    private static void Show()
    {
        if (canBeShown())
            interstitial.Show();
    }
    private static bool canBeShown()
    {
        // Counts whole minutes. With a frequency of 15, an ad shown 14 min 59 s ago blocks the
        // next one. Calls IsLoaded on interstitial, so RequestInterstitial must have created it.
        return (!GameController.DisableAds) && (!PlayerPrefs.HasKey("LastAdShowing") || ((DateTime.Now.Ticks - long.Parse(PlayerPrefs.GetString("LastAdShowing"))) / TimeSpan.TicksPerMinute >= adFrequency)) && interstitial.IsLoaded();
    }
    private static void QuitGame(object sender, EventArgs e)
    {
        Application.Quit();
    }
    static void AdOpened(object sender, EventArgs e)
    {
        // Same PlayerPrefs key and tick format that canBeShown parses.
        PlayerPrefs.SetString("LastAdShowing", DateTime.Now.Ticks.ToString());
        if(GameController.FXController != null)
            GameController.FXController.MusicStop();
    }
    static void AdClosed(object sender, EventArgs e)
    {
        PlayerPrefs.SetString("LastAdShowing", DateTime.Now.Ticks.ToString());
        // The ad object is destroyed after one closing, so RequestInterstitial must run again
        // before another ad can be shown.
        interstitial.Destroy();
    }

    public static void RequestInterstitial()
    {
        if (GameController.DisableAds)
        {
            // With ads disabled no interstitial is created; canBeShown returns false on DisableAds
            // before it reaches the null ad.
            StartingDelayElapsed = true;
            return;
        }
        string adUnitId = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ? "YOUR_LAN_INTERSTITIAL_AD_UNIT_ID" : "YOUR_MOBILE_INTERSTITIAL_AD_UNIT_ID";
        
        // Destroys the previous ad so that only the new instance carries the handlers attached
        // below.
        if(interstitial != null)
            interstitial.Destroy();
        
        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
        interstitial.AdOpened += AdOpened;
        interstitial.AdClosing += AdClosed;
    }
}
