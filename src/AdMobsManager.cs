/*
 * Shows ads at the end of a round, chosen by the persistent round count. Two subscriptions each
 * react to every game-state change. When the state becomes InGameEnded, a total that is a multiple
 * of ten requests an interstitial and any other total shows a bottom banner; every other state
 * tears both down. Both ad paths return early once the no-ads purchase is found.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UniRx;

public class AdMobsManager : MonoBehaviour
{
    BannerView bannerView;
    InterstitialAd interstitial;

    void Start()
    {
        GameStateManager.instance.CurrentGameState.Subscribe(state =>
        {
            // Example: after the 21st round, 21 % 10 is 1, so the banner shows; after the 20th it
            // is 0, so this subscription hides the banner while the second one requests an
            // interstitial.
            if(state == GameStateManager.instance.GetGameStateFromName("InGameEnded") && GameLogicManager.instance.TotalRoundsPlayed % 10 != 0)
            {
                ShowBanner();
            }
            else
            {
                HideBanner();
            }
        }).AddTo(this);

        GameStateManager.instance.CurrentGameState.Subscribe(state =>
        {
            if (state == GameStateManager.instance.GetGameStateFromName("InGameEnded") && GameLogicManager.instance.TotalRoundsPlayed % 10 == 0)
            {
                RequestInterstitial();
            }
            else
            {
                HideInterstitial();
            }
        }).AddTo(this);
    }

    /// <summary>
    /// Each ShowBanner call builds a fresh view, so hiding destroys the current view rather than
    /// just making it invisible.
    /// </summary>
    void HideBanner()
    {
        if(bannerView != null)
        {
            bannerView.Destroy();
        }
    }

    void HideInterstitial()
    {
        if(interstitial != null)
        {
            interstitial.Destroy();
        }
    }

    void ShowBanner()
    {
        if (IAPManager.instance.HasPurchasedNoAds())
        {
            return;
        }

        string adUnitId = "ADMOB_BANNER_AD_UNIT_ID";
        // Create a smart banner at the bottom of the screen.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        // Load the banner with the request.
        bannerView.LoadAd(CreateAdRequest());
    }

    void RequestInterstitial()
    {
        if (IAPManager.instance.HasPurchasedNoAds())
        {
            return;
        }

        // The panel stays up until OnInterstitialLoaded or OnInterstitialFailedToLoad turns it
        // off.
        LoadingPanel.instance.Show(true);
        string adUnitId = "ADMOB_INTERSTITIAL_AD_UNIT_ID";
        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitId);
        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += OnInterstitialLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += OnInterstitialFailedToLoad;
        // Load the interstitial with the request.
        this.interstitial.LoadAd(CreateAdRequest());
    }

    void OnInterstitialLoaded(object sender, EventArgs args)
    {
        LoadingPanel.instance.Show(false);

        // Shows the ad only when the current interstitial exists and reports itself loaded.
        if (this.interstitial != null && this.interstitial.IsLoaded())
        {
            this.interstitial.Show();
        }
    }

    void OnInterstitialFailedToLoad(object sender, EventArgs args)
    {
        LoadingPanel.instance.Show(false);
    }

    // Returns an ad request with custom ad targeting.
    AdRequest CreateAdRequest()
    {
        // Both ad types share this request: the simulator is registered as a test device and the
        // keyword game is attached.
        return new AdRequest.Builder()
                .AddTestDevice("SIMULATOR")
                .AddKeyword("game")
                .Build();
    }
}
