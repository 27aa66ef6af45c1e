/*
 * Attaches logging handlers to the banner, interstitial and show/hide events of AdmobAdAgent, and
 * requests new ads after certain events. Awake passes a static flag and this GameObject to
 * AdmobAdAgent.RetainGameObject and then calls AdmobAd.Instance(). OnEnable and OnDisable add and
 * remove the same set of handlers. Each handler logs only when debug is set. A failed banner load,
 * a failed interstitial load and a dismissed interstitial each request a fresh ad.
 */
using UnityEngine;

public class AdmobAdListener : MonoBehaviour 
{

	/// <summary>
	/// Controls logging only; the reload calls run whether or not it is set.
	/// </summary>
	public bool debug = true;

	/// <summary>
	/// Static, so one value is shared by every AdmobAdListener; it is passed by ref so
	/// RetainGameObject can read and change it.
	/// </summary>
	private static bool _instanceFound = false;



	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		AdmobAdAgent.RetainGameObject(ref _instanceFound, gameObject);
		AdmobAd.Instance();
	}	

	void OnEnable()
	{
		// The agent's events are static, so a handler stays attached until removed; OnDisable
		// removes each one added here so a disabled or destroyed listener is no longer invoked.
		AdmobAdAgent.OnReceiveAd += OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd += OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen += OnPresentScreen;
		AdmobAdAgent.OnDismissScreen += OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication += OnLeaveApplication;
		
		AdmobAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial += OnLeaveApplicationInterstitial;

		AdmobAdAgent.OnAdShown += OnAdShown;
		AdmobAdAgent.OnAdHidden += OnAdHidden;
	}

	void OnDisable()
	{
		AdmobAdAgent.OnReceiveAd -= OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd -= OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen -= OnPresentScreen;
		AdmobAdAgent.OnDismissScreen -= OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication -= OnLeaveApplication;

		AdmobAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial -= OnLeaveApplicationInterstitial;

		AdmobAdAgent.OnAdShown -= OnAdShown;
		AdmobAdAgent.OnAdHidden -= OnAdHidden;
	}
	
	private void OnReceiveAd()
	{
		if (debug)
		{
			Debug.Log(GetType().ToString() + " - OnReceiveAd() Fired.");
		}
	}
	
	private void OnFailedToReceiveAd(string err)
	{
		if (debug)
		{
			Debug.Log(GetType().ToString() + " - OnFailedToReceiveAd() Fired. Error: " + err);
		}

        // Each banner failure issues another smart-banner request at bottom centre right away,
        // with the same arguments as AdmobBannerAd.Start.
        AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SMART_BANNER, AdmobAd.AdLayout.BOTTOM_CENTER, true);

	}
	
	private void OnPresentScreen()
	{
		if (debug)
		{
			Debug.Log(GetType().ToString() + " - OnPresentScreen() Fired.");
		}
	}
	
	private void OnDismissScreen()
	{
		if (debug)
		{
			Debug.Log(GetType().ToString() + " - OnDismissScreen() Fired.");
		}
	}
	
	private void OnLeaveApplication()
	{
		if (debug)
		{
			Debug.Log(GetType().ToString() + " - OnLeaveApplication() Fired.");
		}
	}

	
	
	private void OnReceiveAdInterstitial()
	{
		if (debug)
		{
			Debug.Log(GetType().ToString() + " - OnReceiveAdInterstitial() Fired.");
		}
	}
	
	private void OnFailedToReceiveAdInterstitial(string err)
	{
		if (debug)
		{
			Debug.Log(GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + err);
		}
        // An interstitial failure immediately requests another interstitial.
        AdmobAd.Instance().LoadInterstitialAd(true);
	}
	
	private void OnPresentScreenInterstitial()
	{
		if (debug)
		{
			Debug.Log(GetType().ToString() + " - OnPresentScreenInterstitial() Fired.");
		}
	}
	
	private void OnDismissScreenInterstitial()
	{
		if (debug)
		{
			Debug.Log(GetType().ToString() + " - OnDismissScreenInterstitial() Fired.");
		}
        // After an interstitial is dismissed, a new one is requested with the same argument used
        // after a failure.
        AdmobAd.Instance().LoadInterstitialAd(true);
	}
	
	private void OnLeaveApplicationInterstitial()
	{
		if (debug)
		{
			Debug.Log(GetType().ToString() + " - OnLeaveApplicationInterstitial() Fired.");
		}
	}

	private void OnAdShown()
	{
		if (debug)
		{
			Debug.Log(GetType().ToString() + " - OnAdShown() Fired.");
		}
	}

	private void OnAdHidden()
	{
		if (debug)
		{
			Debug.Log(GetType().ToString() + " - OnAdHidden() Fired.");
		}
	}


}
