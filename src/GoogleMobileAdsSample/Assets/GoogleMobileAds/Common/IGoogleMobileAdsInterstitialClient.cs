/*
 * Declares interstitial client operations: create for an ad unit, load a request, check IsLoaded,
 * show and destroy.
 */
using UnityEngine;

namespace GoogleMobileAds.Common {
  using GoogleMobileAds.Api;

  internal interface IGoogleMobileAdsInterstitialClient {
    void CreateInterstitialAd(string adUnitId);
    void LoadAd(AdRequest request);
    bool IsLoaded();
    void ShowInterstitial();
    void DestroyInterstitial();
  }
}
