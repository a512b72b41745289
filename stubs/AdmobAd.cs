// Stand-in for the ad network's plug-in: no ads are fetched or shown; it logs what it would do.
using UnityEngine;

public class AdmobAd {
	static readonly AdmobAd instance = new AdmobAd();
	public static AdmobAd Instance() { return instance; }
	public void LoadInterstitialAd(bool showWhenLoaded) { Debug.Log("ad: load interstitial"); }
	public void ShowInterstitialAd() { Debug.Log("ad: show interstitial"); }
}
