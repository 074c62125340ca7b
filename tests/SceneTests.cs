/*
 * Covers SceneLoader's transitions and its refusal of overlapping requests, where the banner sits,
 * how often interstitials may show, and saving preferences on quit. Each test runs on a fresh Play
 * whose commands drive the loader.
 */
using UnityEngine;
using Xunit;

public class SceneTests {
  [Theory]
  [InlineData(SceneLoader.TransitionMethod.None)]
  [InlineData(SceneLoader.TransitionMethod.Tween)]
  [InlineData(SceneLoader.TransitionMethod.Shader)]
  [InlineData(SceneLoader.TransitionMethod.Default)]
  public void EachTransitionMethodReachesItsTarget(SceneLoader.TransitionMethod method) {
    // A loader left at its default method, so Default stays Default unless the request names one.
    Play play = new Play().Do("wait 4");
    SceneLoader.Instance.transition_method = SceneLoader.TransitionMethod.Default;
    // The transition method follows the scene name in the command.
    play.Do("click Loader SwitchToScene Store " + method, "wait 1.5");
    Assert.Equal(SceneLoader.Scenes.Store, Play.Scene);

    // The transition has ended, so the next request is taken.
    play.ToScene(SceneLoader.Scenes.MainMenu);
    Assert.Equal(SceneLoader.Scenes.MainMenu, Play.Scene);
  }

  [Fact]
  public void ARequestDuringATransitionIsDropped() {
    // The Level request arrives 0.2 s into the Store transition and is ignored.
    new Play().Do("wait 4", "click Loader SwitchToScene Store", "wait 0.2", "click Loader SwitchToScene Level", "wait 1.5");

    Assert.Equal(SceneLoader.Scenes.Store, Play.Scene);
  }

  [Fact]
  public void TheBannerGoesToTheBottomInTheStoreAndToTheTopElsewhere() {
    Play play = new Play().ToScene(SceneLoader.Scenes.Store);
    // AdmobAd.Instance() exposes where the banner was last placed.
    Assert.Equal(AdmobAd.AdLayout.Bottom_Centered, AdmobAd.Instance().bannerLayout);

    play.ToScene(SceneLoader.Scenes.Level);
    Assert.Equal(AdmobAd.AdLayout.Top_Centered, AdmobAd.Instance().bannerLayout);
  }

  [Fact]
  public void NoInterstitialLeavingPushOrASplashAndAtMostOnePer90Seconds() {
    // With news the game starts in Push. The 90 s wait makes an interstitial due, yet leaving Push
    // and then the splash shows none.
    Play play = new Play(news: true).Do("wait 90");
    play.ToScene(SceneLoader.Scenes.OBTAVELSplash).ToScene(SceneLoader.Scenes.MainMenu);
    Assert.Equal(0, AdmobManager.Instance.interstitialsShown);

    play.ToScene(SceneLoader.Scenes.Store).ToScene(SceneLoader.Scenes.MainMenu);
    // Leaving the Store for MainMenu shows the one that was due.
    Assert.Equal(1, AdmobManager.Instance.interstitialsShown);

    // After another 90 s a second interstitial may show.
    play.Do("wait 90").ToScene(SceneLoader.Scenes.Store);
    Assert.Equal(2, AdmobManager.Instance.interstitialsShown);
  }

  [Fact]
  public void QuittingSavesThePreferencesAndLogsIt() {
    Play play = new Play();
    PlayerPrefs.SetInt("coins", 7);
    // Quitting straight through Engine saves the preferences. Relaunch then quits again and reads
    // them back from the same data folder.
    Engine.Quit();
    Assert.Contains("Analytics event CloseApplication CloseApplication", Engine.log);

    play.Relaunch();

    Assert.Equal(7, GameSettings.GetCoinsNumber());
  }
}
