// Plain stand-in for the ad service's manager (an ad SDK): it shows no ads and records each request
// in Calls as "Method" or "Method:name". It lives across scene loads. IsAd is true: ads are not
// bought off.
using System.Collections.Generic;
using UnityEngine;

public class AdManager : Singleton<AdManager> {
	public static bool IsAd = true;

	public Camera AdCamera;
	public readonly List<string> Calls = new List<string>();

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	public void BannerShow(string n) { Calls.Add("BannerShow:" + n); }
	public void BannerHide(string n) { Calls.Add("BannerHide:" + n); }
	public void RectangleShow(string n) { Calls.Add("RectangleShow:" + n); }
	public void RectangleHide(string n) { Calls.Add("RectangleHide:" + n); }
	public void GoodAdShow() { Calls.Add("GoodAdShow"); }
	public void InterstitialShow() { Calls.Add("InterstitialShow"); }
	public void NendInterstitialShow() { Calls.Add("NendInterstitialShow"); }
	public void MoreAppShow() { Calls.Add("MoreAppShow"); }
}
