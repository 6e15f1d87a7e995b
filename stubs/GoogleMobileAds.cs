// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service: no ads are fetched;
// it logs what would be shown and hidden, and an interstitial always loads.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdSize { SmartBanner }

	public enum AdPosition { Bottom }

	public class AdRequest
	{
		internal readonly List<string> keywords = new List<string>();

		public class Builder
		{
			private readonly AdRequest request = new AdRequest();
			public Builder AddTestDevice(string deviceId) => this;
			public Builder AddKeyword(string keyword) { request.keywords.Add(keyword); return this; }
			public AdRequest Build() => request;
		}
	}

	public class BannerView
	{
		private readonly string adUnitId;
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) => Debug.Log("Ad: banner " + adUnitId + " shown");
		public void Destroy() => Debug.Log("Ad: banner " + adUnitId + " hidden");
	}

	public class InterstitialAd
	{
		private readonly string adUnitId;
		private bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdFailedToLoad;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		/// <summary>
		/// Loading always succeeds and raises OnAdLoaded before LoadAd returns, unlike the SDK,
		/// which loads over the network and may raise OnAdFailedToLoad.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			Debug.Log("Ad: interstitial " + adUnitId + " loading");
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() => loaded;
		public void Show() => Debug.Log("Ad: interstitial " + adUnitId + " shown");
		public void Destroy() { loaded = false; Debug.Log("Ad: interstitial " + adUnitId + " hidden"); }
	}
}
