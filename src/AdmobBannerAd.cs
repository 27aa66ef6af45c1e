using UnityEngine;

public class AdmobBannerAd : MonoBehaviour 
{
	void Start () 
    {
		AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SMART_BANNER, AdmobAd.AdLayout.BOTTOM_CENTER, true);
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
