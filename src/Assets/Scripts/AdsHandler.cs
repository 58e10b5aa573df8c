using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

/* AdsHandler.cs, on the GameController object
 * Shows a banner at the bottom of the screen and an interstitial at game over.
 */
public class AdsHandler : MonoBehaviour {
	public string bannerAdUnitId = "ninja-banner";
	public string interstitialAdUnitId = "ninja-interstitial";

	private IGoogleMobileAdsBannerClient banner;
	private IGoogleMobileAdsInterstitialClient interstitial;

	void Start () {
		banner = new LocalAdClient();
		banner.CreateBannerView(bannerAdUnitId, AdSize.Banner, AdPosition.Bottom);
		banner.LoadAd(new AdRequest());
		banner.ShowBannerView();
	}

	public void RequestInterstitial () {
		interstitial = new LocalAdClient();
		interstitial.CreateInterstitialAd(interstitialAdUnitId);
		interstitial.LoadAd(new AdRequest());
	}

	public void showInterstitial () {
		if(interstitial != null && interstitial.IsLoaded()){
			interstitial.ShowInterstitial();
		}
	}

	public void destroyBanner () {
		banner.DestroyBannerView();
	}
}
