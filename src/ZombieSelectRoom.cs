/*
 * Drives the zombie map selection screen. Start loads PlayerInfo from PlayerPrefs and polls
 * CheckSelectionMap every 0.2 seconds. CheckSelectionMap reads the map centered in the grid and
 * shows either the play button or the unlock button with its price. Unlock stops the polling
 * through check and opens the unlock window. An ad reward or a diamond payment unlocks the map,
 * and BackFromUnlock resumes polling. The diamond price is reduced by the lifetime kill count
 * stored under totalKilledZombies.
 */
using UnityEngine;
using System.Collections;

public class ZombieSelectRoom : MonoBehaviour {
	
	[System.Serializable]
	public class UI
	{
		public GameObject main;
		public GameObject loading;
		public GameObject grid;
		public GameObject unlockWindow;
		
		public UILabel label;
		public UILabel price;
		public UILabel diamonds;
	}
	
	public UI ui;
	GameObject mapNow;
	
	public string mapName;
	
	public GameObject[] buttons;
	
	
	MyAdsManager ads;
	
	PlayerInfo myInfo;
	
	int killed;
	
	/// <summary>
	/// False while the unlock window is open, so the polling does not overwrite the button states.
	/// </summary>
	bool check = true;
	// Use this for initialization
	void Start () {
		string playerName = PlayerPrefs.GetString("PlayerName");
		string infoKey = playerName+"info";
		string playerloaded = PlayerPrefs.GetString(infoKey);
		myInfo = PlayerInfo.Deserialize(playerloaded);
		
		ui.diamonds.text = myInfo.diamonds+"";
		
		// No initial delay, then a repeat every 0.2 seconds.
		InvokeRepeating("CheckSelectionMap",0,0.2f);		
		
		if(MyAdsManager.useAds==true)
		{
			if(MyAdsManager.useUnityAds==true)
			{
				ads = GameObject.FindGameObjectWithTag("Ads").GetComponent<MyAdsManager>();
				ads.ShowFullScreen(MyAdsManager.SceneType.menu);
			}
			else
			{
				ads = GameObject.FindGameObjectWithTag("Ads").GetComponent<MyAdsManager>();
				ads.ShowFullScreen(MyAdsManager.SceneType.menu);
				
			
			}
			
		}
	}
	
	public void ReturnToMenu()
	{
		StartCoroutine(LoadScene("Menu"));
	}
	public void MoreMoney()
	{
		StartCoroutine(LoadScene("MoneyShop"));
	}
	
	IEnumerator LoadScene(string scene)
	{
		if(MyAdsManager.useAds==true)
		{
			ads.HideGoogleBanner();
			
		}

		ui.main.SetActive(false);
		ui.loading.SetActive(true);
		ui.unlockWindow.SetActive(false);
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel(scene);
	}
	
	
	
	
	void CheckSelectionMap()
	{
		// Reread on every poll, so kills saved by a finished round lower the price here.
		killed = PlayerPrefs.GetInt("totalKilledZombies");
		
		
		
		
		if(check)
		{
		mapNow = ui.grid.GetComponent<UICenterOnChild>().centeredObject;
		mapName = mapNow.GetComponent<MapInfo>().mapName;
		RoomZombieLocked roomLock = mapNow.GetComponent<RoomZombieLocked>();
		
		if(roomLock.locked)
		{
			// Index 0 is shown for unlocked maps and index 1 for locked ones.
			buttons[0].SetActive(false);
			buttons[1].SetActive(true);
			// The price shown is the diamond price minus lifetime kills. A 500-diamond map after
			// 120 kills shows 380.
			ui.price.text = (roomLock.priceInDiamonds - killed)+"";
			ui.label.text = "Unlock "+mapNow.GetComponent<MapInfo>().mapNameForDisplay+" map";
		}
		else
		{
			buttons[1].SetActive(false);
			buttons[0].SetActive(true);
		}
		}
	}
	
	public void Play()
	{
		StartCoroutine(LoadScene(mapName));
	}
	
	public void Unlock()
	{
		check = false;
		ui.unlockWindow.SetActive(true);
		buttons[0].SetActive(false);
		buttons[1].SetActive(false);
	}
	
	public void BackFromUnlock()
	{
		ui.unlockWindow.SetActive(false);
		check = true;
	}
	
	public void AdBuy()
	{
		if(MyAdsManager.useAds)
		  ads.ShowRewardedUnityAd(this.gameObject);
	}
	
	void RewardCallback(int i)
	{
		// This path calls Unlock, while the diamond path calls UnlockPermanent.
		mapNow.GetComponent<RoomZombieLocked>().Unlock();
		BackFromUnlock();
	}
	
	public void UnlockWithDiamonds()
	{
		// Uses the same kills-reduced price as the label, and nothing happens when diamonds fall
		// short.
		if(myInfo.diamonds >= mapNow.GetComponent<RoomZombieLocked>().priceInDiamonds - killed)
		{
			myInfo.diamonds -= mapNow.GetComponent<RoomZombieLocked>().priceInDiamonds - killed;
			mapNow.GetComponent<RoomZombieLocked>().UnlockPermanent();
			ui.diamonds.text = myInfo.diamonds+"";
			// Saved right away so the spent diamonds are persisted.
			SavePrefs();
			BackFromUnlock();
		}
	}
	
	public void SavePrefs()
	{
		string playerName = PlayerPrefs.GetString("PlayerName");
		string infoKey = playerName+"info";
		
		string inf = myInfo.Serialize();
		PlayerPrefs.SetString(infoKey, inf);
		PlayerPrefs.Save();
	}
}
