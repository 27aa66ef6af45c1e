/*
 * One shared entry point for ads. ShowUnityAdvertisement shows a Unity Ads zone and reports the
 * result through OnAdShown (finished or skipped) or OnAdFailed (not ready or failed), each raised
 * with the sender that asked. The Admob calls show the interstitial and hide the banner.
 */
using System;
using UnityEngine.Advertisements;

public class AdvertManager : Singleton<AdvertManager>
{
	public event Action<object, AdSuccessMessage> OnAdShown;
	public event Action<object, AdErroMessage> OnAdFailed;

	public bool IsUnityAdSupported
	{
		get { return Advertisement.isSupported; }
	}

	public void ShowUnityAdvertisement(object sender, string zoneId)
	{
		if (!Advertisement.IsReady(zoneId))
		{
			RaiseAdFailed(sender, "Ad zone " + zoneId + " is not ready.");
			return;
		}

		Advertisement.Show(zoneId, new ShowOptions
		{
			resultCallback = result =>
			{
				switch (result)
				{
					case ShowResult.Finished:
						RaiseAdShown(sender, false);
						break;
					case ShowResult.Skipped:
						RaiseAdShown(sender, true);
						break;
					case ShowResult.Failed:
						RaiseAdFailed(sender, "Ad zone " + zoneId + " failed to show.");
						break;
				}
			}
		});
	}

	public void ShowAdmobInterstitial()
	{
		AdmobAd.Instance().ShowInterstitialAd();
	}

	public void HideAdmobBanner()
	{
		AdmobAd.Instance().HideBannerAd();
	}

	private void RaiseAdShown(object sender, bool wasAdSkipped)
	{
		if (OnAdShown != null)
		{
			OnAdShown(sender, new AdSuccessMessage(wasAdSkipped));
		}
	}

	private void RaiseAdFailed(object sender, string message)
	{
		if (OnAdFailed != null)
		{
			OnAdFailed(sender, new AdErroMessage(message));
		}
	}
}
