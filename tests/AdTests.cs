/*
 * Checks that an interstitial ad stops the music and holds back a level load or a quit until
 * InterstitialAd.Close is called, and that with ads off a level loads at once. The constructor
 * resets prefs, any open ad and the static ad flag, then loads a fresh two-level game, so each
 * test starts alike.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;
using Win = Enums.WinConditions;

public class AdTests
{
    public AdTests()
    {
        PlayerPrefs.DeleteAll();
        InterstitialAd.Close();
        GameController.DisableAds = false;
        Play.Load(Scene.Level(Win.Survive), Scene.Level(Win.Survive));
    }

    [Fact]
    public void AdShowsAndTheLevelLoadsWhenItCloses()
    {
        AudioSource music = GameController.FXController.Music;
        AdMob.ShowAndLoadLevel(1);
        Assert.False(music.isPlaying);
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(InterstitialAd.Close());
        Assert.Equal(1, Application.loadedLevel);
        // Once the first ad is closed, this second request is expected to load level 0 at once,
        // with no ad left to close.
        AdMob.ShowAndLoadLevel(0);
        Assert.Equal(0, Application.loadedLevel);
        Assert.False(InterstitialAd.Close());
    }

    [Fact]
    public void WithAdsOffTheLevelLoadsAtOnce()
    {
        GameController.DisableAds = true;
        AdMob.StartingDelayElapsed = false;
        Application.LoadLevel(0);
        Assert.True(AdMob.StartingDelayElapsed);
        AdMob.ShowAndLoadLevel(1);
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(InterstitialAd.Close());
    }

    [Fact]
    public void GameQuitsWhenTheAdCloses()
    {
        AdMob.ShowAndQuit();
        Assert.False(Engine.HasQuit);
        InterstitialAd.Close();
        Assert.True(Engine.HasQuit);
    }
}
