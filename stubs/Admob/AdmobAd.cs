/*
 * Stand-in for the Admob plug-in: AdmobAd loads, shows and hides banner and interstitial ads by
 * raising AdmobAdAgent's events at once. Loads succeed but for the next FailingLoads ones.
 */
using UnityEngine;

public class AdmobAd
{
	public enum BannerAdType { BANNER, SMART_BANNER }
	public enum AdLayout { TOP_CENTER, BOTTOM_CENTER }

	static AdmobAd _instance;

	/// <summary>How many of the next loads fail, as with no network; the stand-in's one setting.</summary>
	public static int FailingLoads;

	static bool Fails() { if (FailingLoads <= 0) return false; FailingLoads--; return true; }

	public bool BannerShown { get; private set; }
	public bool InterstitialLoaded { get; private set; }

	public static AdmobAd Instance() { return _instance ?? (_instance = new AdmobAd()); }

	public void LoadBannerAd(BannerAdType type, AdLayout layout, bool show)
	{
		if (Fails()) { BannerShown = false; AdmobAdAgent.Raise(AdmobAdAgent.OnFailedToReceiveAd, "no network"); return; }
		AdmobAdAgent.Raise(AdmobAdAgent.OnReceiveAd);
		BannerShown = show;
		if (show) AdmobAdAgent.Raise(AdmobAdAgent.OnAdShown);
	}

	public void HideBannerAd()
	{
		if (!BannerShown) return;
		BannerShown = false;
		AdmobAdAgent.Raise(AdmobAdAgent.OnAdHidden);
	}

	public void LoadInterstitialAd(bool hide)
	{
		InterstitialLoaded = !Fails();
		if (!InterstitialLoaded) AdmobAdAgent.Raise(AdmobAdAgent.OnFailedToReceiveAdInterstitial, "no network");
		else AdmobAdAgent.Raise(AdmobAdAgent.OnReceiveAdInterstitial);
	}

	/// <summary>Shows an interstitial, as the plug-in keeps one ready; the user closes it at once.</summary>
	public void ShowInterstitialAd()
	{
		InterstitialLoaded = false;
		AdmobAdAgent.Raise(AdmobAdAgent.OnPresentScreenInterstitial);
		AdmobAdAgent.Raise(AdmobAdAgent.OnDismissScreenInterstitial);
	}
}
