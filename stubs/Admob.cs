// Stand-in for the AdMob ads plug-in (AdmobManager, AdmobAd): it logs each call and keeps its state;
// no ad is fetched or shown.
using UnityEngine;

public class AdmobManager {
  public static AdmobManager Instance = new AdmobManager();

  public bool isAdvertsDisabled;
  public int interstitialsShown;

  public void Init(bool isTesting, bool isChildDirected) { Debug.Log("Admob Init"); }

  public void LoadBanner(bool isInterstitial) { Debug.Log("Admob LoadBanner"); }

  public void ShowBanner() { Debug.Log("Admob ShowBanner"); }

  public void HideBanner() { Debug.Log("Admob HideBanner"); }

  /// <summary>True when an interstitial was shown.</summary>
  public bool ShowInterstitial() {
    if (isAdvertsDisabled) return false;
    interstitialsShown++;
    Debug.Log("Admob ShowInterstitial");
    return true;
  }

  public void DisableAllAds() {
    isAdvertsDisabled = true;
    Debug.Log("Admob DisableAllAds");
  }
}

public class AdmobAd {
  public enum AdLayout { Top_Centered, Bottom_Centered }

  static readonly AdmobAd instance = new AdmobAd();
  public AdLayout bannerLayout = AdLayout.Top_Centered;

  public static AdmobAd Instance() { return instance; }

  public void RepositionBannerAd(AdLayout layout) {
    bannerLayout = layout;
    Debug.Log("Admob RepositionBannerAd " + layout);
  }
}
