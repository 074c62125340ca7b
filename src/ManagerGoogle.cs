/*
 * A persistent singleton that starts billing and ads and gates ad display behind the ads-disabled
 * flag. Fullscreen ads are throttled to one per bannertime seconds, and disabling ads notifies
 * listeners through OnAdsDisabled.
 */
using UnityEngine;

public class ManagerGoogle : MonoBehaviour {
  public static ManagerGoogle Instance = null;

  public delegate void Callback ();
  public static event Callback OnAdsDisabled;

  private float last_time = 0.0f;
  private float bannertime = 90.0f;

  #region unity
  void Awake () {
    if( !Instance ) {
      Instance = this;
      DontDestroyOnLoad (this);
    }
  }

  void Start() {
    Init();
  }
  #endregion

  /// <summary>
  /// SKUs are mapped before billing is initialised.
  /// </summary>
  public void Init(){
    BillingManager.Instance.MapSKU();
    BillingManager.Instance.Init();

    AdmobManager.Instance.Init(false, false);
  }

  #region facebook

  public void InitFacebook(){
  }

  private void FacebookPost(){
  }

  public void FacebookButton () {
  }

  #endregion

  #region fullscreen

  public void LoadInterstitialAd(){
    AdmobManager.Instance.LoadBanner(false);
  }

  public void ShowFullscreenBanner(){
    if(!IsAdmobDisabled()) {
      float time_spent = Time.time - last_time;

      // Example: after a show at 100 s, a call at 150 s (50 s spent) is skipped, while a call at
      // 195 s may show. Because last_time starts at 0, no fullscreen ad shows before Time.time
      // reaches 90.
      if(time_spent >= bannertime) {
        // last_time only advances when ShowInterstitial reports success, so a failed show is
        // retried on the next call instead of waiting another full interval.
        if(AdmobManager.Instance.ShowInterstitial()) {
          last_time = Time.time;
        }
      }
    }
  }
  #endregion

  #region admob

  public void HideSmallBanner() {
    AdmobManager.Instance.HideBanner();
  }

  public void ShowSmallBanner() {
    if(!IsAdmobDisabled()) {
      AdmobManager.Instance.ShowBanner();
    }
  }

  public void RepositionSmallBanner( AdmobAd.AdLayout layout ) {
    if(!IsAdmobDisabled()) {
      AdmobAd.Instance().RepositionBannerAd( layout );
    }
  }

  public void DisableAdmob() {
    AdmobManager.Instance.DisableAllAds();
    if( OnAdsDisabled != null ) {
      OnAdsDisabled();
    }
  }

  public bool IsAdmobDisabled() {
    return AdmobManager.Instance.isAdvertsDisabled;
  }
  #endregion
}
