/*
 * Checks the remove-ads purchase, the two link buttons, the key listener and the scene-name
 * reader. Each test starts a fresh Play and asserts on object visibility, manager fields and
 * Engine.log.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AdsLinksAndKeysTests {
  [Fact]
  public void AnUnpaidRemoveAdsPurchaseChangesNothing() {
    // The fresh BillingManager that Play creates leaves paymentAccepted false, so this click finds
    // the purchase unpaid.
    new Play().Do("wait 4", "click RemoveAds Action");

    Assert.True(Play.Active("RemoveAds"));
    Assert.False(AdmobManager.Instance.isAdvertsDisabled);
  }

  [Fact]
  public void APaidRemoveAdsPurchaseHidesTheButtonAndStopsTheAds() {
    // Waiting 90 s makes an interstitial due, so zero shown after the next scene change shows that
    // the purchase stopped it.
    Play play = new Play().Do("wait 90");
    BillingManager.Instance.paymentAccepted = true;
    play.Do("click RemoveAds Action");
    Assert.False(Play.Active("RemoveAds"));

    // Only lines logged during the scene change below are checked.
    Engine.log.Clear();
    play.ToScene(SceneLoader.Scenes.Store);
    Assert.Equal(0, AdmobManager.Instance.interstitialsShown);
    Assert.DoesNotContain(Engine.log, line => line.StartsWith("Admob RepositionBannerAd"));
  }

  [Fact]
  public void TheLinkButtonsOpenTheSiteAndTheStorePage() {
    new Play().Do("wait 4", "click Site Action", "click Rate Action");

    Assert.Contains("OpenURL http://www.studio.example/", Engine.log);
    Assert.Contains("OpenURL market://details?id=com.example.hipporunner", Engine.log);
  }

  [Fact]
  public void KeyListenerRaisesItsKeysOnly() {
    List<KeyCode> raised = new List<KeyCode>();
    // The delegate is kept in a variable so the same instance can be removed. The finally block
    // matters because the event is static and outlives this test.
    KeyListener.Callback record = raised.Add;
    Play play = new Play();
    KeyListener.OnKeyPressed += record;
    try {
      play.Do("key R", "key F12", "key Escape");
      // R is not raised, and the rest arrive in press order.
      Assert.Equal(new[] { KeyCode.F12, KeyCode.Escape }, raised);
    }
    finally {
      KeyListener.OnKeyPressed -= record;
    }
  }

  [Fact]
  public void ReadSceneNamesGivesAnEmptyList() {
    Assert.Empty(ReadSceneNames.ReadNames());
  }
}
