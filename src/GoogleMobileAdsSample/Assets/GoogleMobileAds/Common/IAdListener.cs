/*
 * Declares one callback per ad event: loaded, failed with a message, opened, closing, closed and
 * left application.
 */
using UnityEngine;

namespace GoogleMobileAds.Common {
  using GoogleMobileAds.Api;

  internal interface IAdListener {
    void FireAdLoaded();
    void FireAdFailedToLoad(string message);
    void FireAdOpened();
    void FireAdClosing();
    void FireAdClosed();
    void FireAdLeftApplication();
  }
}
