/*
 * Stand-in for the Admob plug-in's agent: the ad events the listener subscribes to, and
 * RetainGameObject, which keeps the first listener object across loads and destroys later ones.
 */
using System;
using UnityEngine;

public class AdmobAdAgent
{
	public static Action OnReceiveAd, OnPresentScreen, OnDismissScreen, OnLeaveApplication;
	public static Action<string> OnFailedToReceiveAd;
	public static Action OnReceiveAdInterstitial, OnPresentScreenInterstitial, OnDismissScreenInterstitial, OnLeaveApplicationInterstitial;
	public static Action<string> OnFailedToReceiveAdInterstitial;
	public static Action OnAdShown, OnAdHidden;

	internal static void Raise(Action e) { if (e != null) e(); }
	internal static void Raise(Action<string> e, string err) { if (e != null) e(err); }

	public static void RetainGameObject(ref bool found, GameObject go)
	{
		if (found)
		{
			UnityEngine.Object.Destroy(go);
			return;
		}
		found = true;
		UnityEngine.Object.DontDestroyOnLoad(go);
	}
}
