/*
 * Provides a test panel for MyAdsManager: it finds the manager on the object tagged Ads and
 * forwards button handlers to its banner and full-screen calls. It shows the rewarded button only
 * while a rewarded ad is ready and keeps a running total of rewards in a label.
 */
using UnityEngine;

public class MyAdsTester : MonoBehaviour {
	
	public MyAdsManager ads;
	public GameObject rewardedButton;
	public UILabel rewardText;
	private int rewardNumber;
	
	// Use this for initialization
	void Start () {
		// Replaces any manager assigned in the Inspector with the one found by tag.
		ads = GameObject.FindGameObjectWithTag("Ads").GetComponent<MyAdsManager>();
	}
	
	public void ShowBanner(){
		ads.ShowGoogleBanner();
	}
	
	public void HideBanner(){
		ads.HideGoogleBanner();
	}
	
	public void FullScreenMenu(){
		ads.ShowFullScreen(MyAdsManager.SceneType.menu);
	}
	
	public void FullScreenSingle(){
		ads.ShowFullScreen(MyAdsManager.SceneType.singleplayer);
	}
	
	public void FullScreenMulti(){
		ads.ShowFullScreen(MyAdsManager.SceneType.multiplayer);
	}
	
	public void Left(){
		ads.SetLeftGoogleBanner();
	}
	
	public void Center(){
		ads.SetCenterGoogleBanner();
	}
	
	void Update(){
		if(ads.unityAds.ready) {
			rewardedButton.SetActive(true);
		}
		else{
			rewardedButton.SetActive(false);
		}
	}
	
	public void RewardedAd(){
		ads.ShowRewardedUnityAd(gameObject);
	} 
	
	/// <summary>
	/// Reached by SendMessage from ShowRewardedUnityAd; adds each reward to the total and shows the
	/// total as text.
	/// </summary>
	void RewardCallback(int reward) {
		rewardNumber += reward;
		rewardText.text = rewardNumber + string.Empty;
    }
}
