// Stand-in for Google's ad network (not served by a registry, not rebuilt): a local client with no network
// and no real ads. Each call writes a log line; it grants nothing.
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
	internal class LocalAdClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
	{
		private string adUnitId;
		private bool loaded;

		public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) {
			this.adUnitId = adUnitId;
			Debug.Log("Ads: banner " + adUnitId + " created, " + adSize.Width + "x" + adSize.Height + " at " + position);
		}

		public void CreateInterstitialAd(string adUnitId) {
			this.adUnitId = adUnitId;
			Debug.Log("Ads: interstitial " + adUnitId + " created");
		}

		public void LoadAd(AdRequest request) {
			loaded = true;
			Debug.Log("Ads: " + adUnitId + " loaded");
		}

		public bool IsLoaded() {
			return loaded;
		}

		public void ShowBannerView() {
			Debug.Log("Ads: banner " + adUnitId + " shown");
		}

		public void HideBannerView() {
			Debug.Log("Ads: banner " + adUnitId + " hidden");
		}

		public void DestroyBannerView() {
			loaded = false;
			Debug.Log("Ads: banner " + adUnitId + " destroyed");
		}

		public void ShowInterstitial() {
			loaded = false;
			Debug.Log("Ads: interstitial " + adUnitId + " shown");
		}

		public void DestroyInterstitial() {
			loaded = false;
			Debug.Log("Ads: interstitial " + adUnitId + " destroyed");
		}

		public void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey) {
			Debug.Log("Ads: in-app purchase parameters ignored");
		}
	}
}
