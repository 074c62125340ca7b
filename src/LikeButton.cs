using UnityEngine;
using System;

public class LikeButton : MonoBehaviour {
  private string ios_app_alias = String.Empty, wp_app_alias = String.Empty;

  private string android_market_app_url = "market://details?id=";
  private string ios_market_app_url = "itms-apps://itunes.apple.com/app/";
  private string wp_market_app_url = "ms-windows-store:navigate?appid=";

  public void Action() {
    string val = GetAppMarketURL();
    if( !string.IsNullOrEmpty( val ) ) Application.OpenURL( val );
  }

  public string GetAppMarketURL(){
    string url = String.Empty;
    switch (GetPlatform()) {
      case 0: url = android_market_app_url + Application.bundleIdentifier; break;
      case 1: url = ios_market_app_url + ios_app_alias; break;
      case 2: url = wp_market_app_url + wp_app_alias; break;
    }
    return url;
  }

  public static int GetPlatform(){
    int platform = 0;
    #if UNITY_ANDROID
    platform = 0;
    #elif UNITY_IOS
    platform = 1;
    #elif UNITY_WSA_10_0
    platform = 2;
    #endif
    return platform;
  }
}
