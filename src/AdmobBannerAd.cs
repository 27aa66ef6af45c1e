using UnityEngine;

public class AdmobBannerAd : MonoBehaviour 
{
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
