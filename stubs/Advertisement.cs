/*
 * Stand-in for the Unity Ads service: supported on Android, always ready, and Show answers with
 * Result (Finished, the ad was watched, unless the host or a test sets another answer).
 */
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>The answer the stand-in gives to the next ads it shows.</summary>
		public static ShowResult Result = ShowResult.Finished;

		public static bool isSupported { get { return Application.platform == RuntimePlatform.Android; } }
		public static bool IsReady(string zoneId) { return true; }

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("Unity Ads stand-in: ad in zone " + zoneId + " answered " + Result);
			if (options != null && options.resultCallback != null) options.resultCallback(Result);
		}
	}
}
