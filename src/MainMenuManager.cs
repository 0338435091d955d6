/*
 * Drives the main menu scene. On Start it restores the region, ad, first-run and axis settings,
 * then either shows the new-player form or loads the saved PlayerInfo and fills the stats panel.
 * Once loaded, CheckCenter polls every 0.2 s, reading the weapon centered in the shop grid into
 * weaponInfo and priceInD, which Update and the Buy, Equip and Slot methods then act on. Every
 * change to myInfo is written back as a serialized string under the PlayerPrefs key made of the
 * player name plus "info", so LoadInfo, ChangeName, VouchCorrect and SaveInfo must all use that
 * key. Voucher codes are posted to vouchURL, and the cash and diamonds they grant are added to the
 * saved profile.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
public class MainMenuManager : MonoBehaviour
{
	/// <summary>
	/// Pairs a rank title with its icon. statusArray is indexed by half the display rank, so it
	/// needs at least 19 entries (indices 0 to 18).
	/// </summary>
	[Serializable]
	public class Statuses
	{
		public string status;
		public Texture2D icon;
	}
	public string myPlayerName;
	public PlayerInfo myInfo;
	public GameObject centeredObject;
	public UILabel nameLabel;
	public UILabel rankLabel;
	public UILabel dollarLabel;
	public UILabel diamondLabel;
	public GameObject grid;
	/// <summary>
	/// Length of haveWeapons for a new profile. FirstTimeLoad marks indices 3 and 9, so this must
	/// be at least 10.
	/// </summary>
	public int howManyWeaponsInStore;
	public GameObject notEnoughObj;
	public GameObject equipedObj;
	public GameObject equipObj;
	public GameObject diamonObj;
	public GameObject moneyObj;
	public UILabel notEnoughText;
	public UILabel buyMoneyText  ;
	public UILabel buyDiamondText;

	public UISprite damageSprite;
	public UISprite rateOfFireSprite;
	public UISprite accuracySprite;

	public GameObject weaponAnimator;
	public GameObject slotsObject;
	public GameObject barsObject;
	public GameObject slots0Icons;
	public GameObject slots1Icons;
	/// <summary>
	/// Diamond price of the centered weapon. CheckCenter sets it and BuyWithDiamonds charges it, so
	/// a purchase uses the weapon that was centered at the last poll.
	/// </summary>
	public int priceInD;
	//STATISTIKA
	public UILabel KD;
	public UILabel kills;
	public UILabel deaths;
	public UILabel WL;
	public UILabel wins;
	public UILabel loses;
	public UILabel moneyStat;
	public UILabel diamondStat;
	public UILabel nameStat;
	public UILabel XPLeft;
	public UISprite xpLine;
	public UILabel rankStat;
	public GameObject loadingObj;
	public GameObject otherObjs;
	public GameObject firstTimeObj;
	public GameObject mainMenuObj;
	public UILabel nameText;
	public List<Statuses> statusArray;
	/// <summary>
	/// Static copy of statusArray, filled by LoadStats so StaticStatus can be called without an
	/// instance. It stays null until LoadStats has run.
	/// </summary>
	public static List<Statuses> staticStatus;
	public UITexture statusTexture;
	public UILabel statusText;
	public UILabel playerNamelabel;
	public UILabel codeLabel;
	//DISCOUNT VOUCHER
	public string hash;
	public string vouchURL;
	public UILabel vouchComplete;
	/// <summary>
	/// Label tag colors: index 0 is the success heading, 1 the cash amount, 2 the diamond amount
	/// and 3 the failure message, so at least four entries are needed.
	/// </summary>
	public Color[] vouchColors;
	public GameObject voucerButton;
	public GameObject spinner;
	/// <summary>
	/// Every redeemed code, appended end to end with no separator, mirrored in the "usedCodes"
	/// pref.
	/// </summary>
	private string usedCodes;
	private MyAdsManager ads;
	/// <summary>
	/// Set on each CheckCenter poll to the centered grid item's info. It is null until the first
	/// poll, which is why Update checks it.
	/// </summary>
	private ShopWeaponInfo weaponInfo;
	//OPTIONS
	private bool inverted;
	public GameObject invertedOn;
	public GameObject invertedOff;
	private int region;
	public UILabel regionLabel;
	public UISlider musicSlider;
	public UISlider sensitivitySlider;
	public UILabel qualityText;
	/// <summary>
	/// Display name for each quality level. It is indexed by the QualitySettings level, so it needs
	/// one entry per configured level.
	/// </summary>
	public string[] qualityNames;
	public int quality;
	//POSITIONS
	public GameObject loadOutObj;
	public GameObject statusObj;
	public GameObject menuObj;
	/// <summary>
	/// The centered grid item at the previous CheckCenter poll, compared against the current one to
	/// detect a change of selection.
	/// </summary>
	public GameObject lastObj;
	public bool hasChanged;
	public void DisableAds()
	{
		if (MyAdsManager.useAds)
			ads.HideGoogleBanner ();
	}
	public void ShowCenterAds()
	{
		if (MyAdsManager.useAds)
		{
			ads.ShowGoogleBanner ();
			ads.SetCenterGoogleBanner ();
		}
	}
	public void ShowLeftAds()
	{
		if (MyAdsManager.useAds)
		{
			ads.ShowGoogleBanner ();
			ads.SetLeftGoogleBanner ();
		}
	}
	public void Play()
	{
		ShowLeftAds ();
		StartCoroutine (LoadScene ("MainMenu"));
	}
	public void Zombies()
	{
		ShowCenterAds ();
		StartCoroutine (LoadScene ("ZombieMenu"));
	}
	public void Billing()
	{
		DisableAds ();
		StartCoroutine (LoadScene ("MoneyShop"));
	}
	/// <summary>
	/// Hides the menu, shows loadingObj and waits 0.3 s so the loading object appears before the
	/// scene load replaces this scene.
	/// </summary>
	IEnumerator LoadScene(string scene)
	{			
		otherObjs.SetActive (false);
		loadingObj.SetActive (true);
		yield return new WaitForSeconds (.3f);	
		Application.LoadLevel (scene);
	}
	/// <summary>
	/// Maps a zero-based rank to a status icon by the same rule as LoadStats: index = floor((rank +
	/// 1) / 2), capped at 18. Example: rank 4 gives 5 / 2 = 2.5, truncated to 2; rank 40 gives 20,
	/// so icon 18 is used. staticStatus must already be filled by LoadStats.
	/// </summary>
	public static Texture StaticStatus(int rank)
	{
		float buffInt2 = (rank + 1) / 2.0f;
		buffInt2 = (int)buffInt2;
		int rankInt =(int) buffInt2;
		Texture status = null;
		if (rankInt <= 18)
		{
			status = staticStatus [rankInt].icon;
		}
		if (rankInt > 18)
		{
			status = staticStatus[18].icon;
		}
		return status;
	}
	/// <summary>
	/// Copies statusArray into the static list, then fills the stats panel from myInfo: kill/death
	/// and win/loss ratios, rank, XP progress and the rank title.
	/// </summary>
	void LoadStats()
	{
		staticStatus = new List<Statuses> ();
		for (int i = 0; i < statusArray.Count; i++)
		{
			staticStatus.Add(statusArray[i]);
		}
		//SUSKAIKTUOJA IS IRASU
		float buffKills = myInfo.kills;
		float buffDeaths = myInfo.deaths;
		float kdRatio = buffKills / buffDeaths;
		// With no deaths the float division yields infinity or NaN, so the ratio falls back to the
		// kill count itself. Example: 12 kills and 0 deaths shows 12.000.
		if(buffDeaths == 0)
		{
			kdRatio = buffKills;
		}
		//LINIJU SKAICIAI
		float buffWins = myInfo.wins;
		float buffLoses= myInfo.loses;
		float wlRatio = buffWins / buffLoses;
		// Same zero guard as the kill/death ratio, applied to losses.
		if(buffLoses == 0)
		{
			wlRatio = buffWins;
		}
		kills.text = myInfo.kills + string.Empty;
		deaths.text = myInfo.deaths + string.Empty;
		KD.text = kdRatio.ToString ("F3");
		wins.text = myInfo.wins + string.Empty;
		loses.text = myInfo.loses + string.Empty;
		WL.text = wlRatio.ToString("F3");

		// myInfo.rank is zero-based; the displayed rank adds one.
		int rankNr = (myInfo.rank + 1);
		rankStat.text = rankNr + string.Empty;
		
		// Total XP needed to reach rank r is 198r + 100r², so left is the current rank's threshold
		// and right the next one's. Example: rank 1 with 500 XP gives left = 298 and right = 796,
		// a bar fill of 202 / 498 ≈ 0.41, and 296 XP left.
		float left = 198*myInfo.rank*1.0f + 100.0f*Mathf.Pow(myInfo.rank*1.0f,2.0f);
		float right = 198*(myInfo.rank*1.0f+1.0f) + 100.0f*Mathf.Pow(myInfo.rank*1.0f+1.0f,2.0f);
		float valT = (myInfo.xp*1.0f - left)/(right - left);
		print(valT);
		float valLeft = (right-myInfo.xp*1.0f);
		int xpLeft =(int) valLeft;
		xpLine.fillAmount = valT;
		XPLeft.text = "XP left :" + xpLeft;
		nameStat.text = PlayerPrefs.GetString("PlayerName");
		// The title index is the display rank halved and truncated, so each title covers two
		// ranks. An odd display rank gets Junior and an even one Senior; index 18 is used for all
		// higher ranks.
		float buffInt = (myInfo.rank + 1) / 2.0f;
		buffInt = (int)buffInt;
		int rankInt =(int) buffInt;
		if (rankInt <= 18) {	
			statusTexture.mainTexture = statusArray [rankInt].icon;
			if ((myInfo.rank+1)%2 == 1)
			{
				statusText.text = "Junior " + statusArray [rankInt].status;
			}
			else if((myInfo.rank+1)%2 == 0)
			{
				statusText.text ="Senior " + statusArray [rankInt].status;
			}
		}
		if(rankInt > 18)
		{
			statusText.text = "Senior " + statusArray [18].status;
			statusTexture.mainTexture = statusArray [18].icon;
		}
	}	
	void Start ()
	{
		slotsObject.SetActive (false);
		barsObject.SetActive (true);
		// The region index, 0 to 4, is kept in the "reg" pref; any other value falls back to 0.
		region = PlayerPrefs.GetInt ("reg");
		if (region == 0)
			regionLabel.text = "USA";
		else if (region == 1)
			regionLabel.text = "EU";
		else if (region == 2)
			regionLabel.text = "Asia";
		else if (region == 3)
			regionLabel.text = "Japan";
		else if (region == 4)
			regionLabel.text = "Australia";
		else
		{
			region = 0;
			regionLabel.text = "USA";
		}
		// The ad manager is found by the "Ads" tag only when ads are on. Otherwise ads stays null,
		// which is why every ad helper checks MyAdsManager.useAds before using it.
		if (MyAdsManager.useAds) {
			ads = GameObject.FindGameObjectWithTag ("Ads").GetComponent<MyAdsManager> ();
			ads.ShowFullScreen (MyAdsManager.SceneType.menu);
			ads.HideGoogleBanner ();
		}
		// A "firstTime" of 0, which is also the default when the pref is missing, shows the name
		// form with a random suggestion from 856 up to 985624 and picks graphics quality from
		// memory. Any other value loads the saved profile.
		if (PlayerPrefs.GetInt ("firstTime") == 0) {
			nameText.text = "Soldier " + UnityEngine.Random.Range (856, 985625);
			firstTimeObj.SetActive (true);
			mainMenuObj.SetActive (false);
			FirstQuality ();
		} else {
			firstTimeObj.SetActive (false);
			mainMenuObj.SetActive (true);
			menuObj.GetComponent<TweenPosition> ().PlayReverse ();
			LoadInfo ();
		}
		// Only 0 and 1 update the toggle; any other stored value leaves inverted false and both
		// toggle objects as they were.
		int inverted_buff = PlayerPrefs.GetInt ("inverted");
		
		if (inverted_buff == 0) {
			inverted = false;
			invertedOff.SetActive (true);
			invertedOn.SetActive (false);
		}
		if (inverted_buff == 1) {		
			inverted = true;
			invertedOff.SetActive (false);
			invertedOn.SetActive (true);
		}
	}
	public void ChangeRegion()
	{
		// Cycles through 0 to 4. Incrementing past 4 lands in the else branch, which wraps to 0
		// (USA), and the choice is saved at once.
		region++;
		if (region == 0)
			regionLabel.text = "USA";
		else if (region == 1)
			regionLabel.text = "EU";
		else if (region == 2)
			regionLabel.text = "Asia";
		else if (region == 3)
			regionLabel.text = "Japan";
		else if (region == 4)
			regionLabel.text = "Australia";
		else
		{
			region = 0;
			regionLabel.text = "USA";
		}
		PlayerPrefs.SetInt ("reg", region);
	}
	void FirstQuality ()
	{
		// systemMemorySize is in megabytes: under 512 selects level 0, 512 to 2500 selects level
		// 1, and above 2500 selects level 2. The stored value is then applied.
		if (SystemInfo.systemMemorySize < 512) {
			PlayerPrefs.SetInt ("quality", 0);		
		}
		else if (SystemInfo.systemMemorySize >= 512 && SystemInfo.systemMemorySize <= 2500) {
			PlayerPrefs.SetInt ("quality", 1);		
		}
		if (SystemInfo.systemMemorySize > 2500) {
			PlayerPrefs.SetInt ("quality", 2);		
		}
		QualitySettings.SetQualityLevel (PlayerPrefs.GetInt ("quality"));
	}
	void LoadInfo ()
	{
		// Reads the profile stored under the player name plus "info", rebuilds the stats panel,
		// then starts the 0.2 s CheckCenter poll, which depends on myInfo being set.
		string name = PlayerPrefs.GetString ("PlayerName");
		string originalKey = name + "info";
		string serializedInfo = PlayerPrefs.GetString (originalKey);
		myInfo = PlayerInfo.Deserialize (serializedInfo);
		LoadStats ();
		InvokeRepeating ("CheckCenter", 0.0f, 0.2f);
		GetOptions ();
	}
	public void UpdatePlayerOptions()
	{
		playerNamelabel.text = PlayerPrefs.GetString ("PlayerName");
	}
	/// <summary>
	/// Writes the current profile under the new name's key first, so that LoadInfo finds the same
	/// data under the new name.
	/// </summary>
	public void ChangeName ()
	{
		PlayerPrefs.SetString ("PlayerName", playerNamelabel.text);
		string name = PlayerPrefs.GetString ("PlayerName");
		string originalKey = name + "info";
		print ("Saved!");
		string serializedInfo = myInfo.Serialize ();
		PlayerPrefs.SetString (originalKey, serializedInfo);
		PlayerPrefs.Save ();
		LoadInfo ();
	}
	void Reedem()
	{
		StartCoroutine (ReedemWait ());
	}
	/// <summary>
	/// Redeems the voucher in codeLabel. It hides the button behind a spinner and rejects codes
	/// already in usedCodes; otherwise it posts the hash, the code and the stored device id to
	/// vouchURL.
	/// </summary>
	IEnumerator  ReedemWait()
	{
		
		voucerButton.SetActive (false);
		spinner.SetActive (true);
		usedCodes = PlayerPrefs.GetString ("usedCodes");
		// This is a substring test on the concatenated history, so an empty code always counts as
		// used.
		if (!usedCodes.Contains (codeLabel.text)) {
			WWWForm form = new WWWForm ();
			form.AddField ("myform_hash", hash);
			form.AddField ("myform_code", codeLabel.text);
			form.AddField ("device_id", PlayerPrefs.GetString ("unique"));
			WWW check = new WWW (vouchURL, form);

			yield return check;
			// A transport error and a response body containing "ERROR" both end in VouchError.
			// Only a clean reply records the code and passes the body on as JSON.
			if (check.error != null) {
				print ("GOT ERROR: ");
				VouchError (check.error);
			} else {
				print ("Connection ok");
				if (check.data.Contains ("ERROR")) {		
					yield return new WaitForSeconds (1.0f);
					VouchError (check.data);
				} else {
				
					// The code is recorded and saved before the reward is granted.
					usedCodes = usedCodes + codeLabel.text;
					PlayerPrefs.SetString ("usedCodes", usedCodes);
					PlayerPrefs.Save ();
					VouchCorrect (check.data);
				}
			}
		}else {
			yield return new WaitForSeconds(2.0f);
			VouchError("Already used!");
		}
	}
	/// <summary>
	/// Restores the button, hides the spinner and shows the fixed failure message for 2 s. The
	/// server's error text only goes to the log.
	/// </summary>
	void VouchError (string error)
	{
		voucerButton.SetActive (true);
		spinner.SetActive (false);
		print ("Error : " + error);
		StartCoroutine(DropError());
	}
	/// <summary>
	/// Expects a JSON object with numeric "diamonds" and "cash" fields. Each is read as a float and
	/// truncated (for example, 25.9 becomes 25), then added to the balances and saved under the
	/// player's key.
	/// </summary>
	void VouchCorrect(string json)
	{
		//PARSE IT
		print (json);
		JSONNode dict = JSON.Parse (json);	
		int diamond_buff = (int)dict ["diamonds"].AsFloat;
		print ((string)dict ["diamonds"] + "  " + diamond_buff);
		int money_buff = (int)dict ["cash"].AsFloat;
		print ((string)dict ["cash"] + "  " + money_buff);
		myInfo.money+= money_buff;
		myInfo.diamonds+= diamond_buff;
		string name = PlayerPrefs.GetString ("PlayerName");
		string originalKey = name + "info";
		string serializedInfo = myInfo.Serialize ();
		PlayerPrefs.SetString (originalKey, serializedInfo);
		PlayerPrefs.Save ();
		//SHOW IT
		voucerButton.SetActive (true);
		spinner.SetActive (false);
		StartCoroutine(AddGold(money_buff,diamond_buff));
	}
	IEnumerator AddGold(int g , int d)
	{
		// Each part is prefixed with a bracketed hex color for the label. Amounts are listed only
		// when positive, and the text clears after 2 s.
		string txt = "[" + WhoKilledWho.ColorToHex (vouchColors [0]) + "]Voucher code correct!";
		if (g > 0) {			
			txt+= "[" + WhoKilledWho.ColorToHex (vouchColors [1]) + "] +" + g + " G";
		}
		if (d > 0) {			
			txt+= "[" + WhoKilledWho.ColorToHex (vouchColors [2]) + "] +" + d + " D";
		}
		vouchComplete.text = txt;
		yield return new WaitForSeconds(2.0f);
		vouchComplete.text = string.Empty;
	}
	IEnumerator DropError()
	{
		vouchComplete.text = "[" + WhoKilledWho.ColorToHex (vouchColors [3]) + "]Voucher code is incorrect or expired!";
		yield return new WaitForSeconds(2.0f);
		vouchComplete.text = string.Empty;
	}
	public void InvertAxis()
	{
		// Flips the flag and stores it in "inverted" as 0 or 1, the values Start reads back.
		inverted = !inverted;
		if (!inverted) {
			PlayerPrefs.SetInt ("inverted", 0);		
			invertedOff.SetActive (true);
			invertedOn.SetActive (false);
		}
		if (inverted) {
			PlayerPrefs.SetInt ("inverted", 1);
			invertedOff.SetActive (false);
			invertedOn.SetActive (true);
		}
	}	
	/// <summary>
	/// Creates the first profile: 100 money, no diamonds, rank 0, weapons 3 and 9 owned and placed
	/// in loadout 0, default audio and "jautrumas" values, and a device id from Unique. The profile
	/// is saved before LoadInfo reads it back, and setting "firstTime" to 1 keeps later Starts on
	/// the normal path.
	/// </summary>
	public void FirstTimeLoad ()
	{
		usedCodes = string.Empty;
		PlayerPrefs.SetString ("usedCodes", usedCodes);
		PlayerPrefs.SetInt ("firstTime", 1);
		PlayerPrefs.SetString ("PlayerName", nameText.text);
		myInfo = new PlayerInfo ();
		myInfo.rank = 0;
		myInfo.diamonds = 0;
		myInfo.money = 100;
		PlayerPrefs.SetFloat ("Sound", 0.7f);
		PlayerPrefs.SetFloat ("jautrumas", 2);
		PlayerPrefs.SetFloat ("Music", 0.7f);
		Loadout loadout = new Loadout ();
		loadout.weaponNumbers = new List<int> ();
		loadout.weaponNumbers.Add (3);
		loadout.weaponNumbers.Add (9);
		myInfo.loadouts = new List<Loadout> ();
		myInfo.loadouts.Add (loadout);
		myInfo.haveWeapons = new List<bool> ();
		for (int i = 0; i < howManyWeaponsInStore; i++) {
			myInfo.haveWeapons.Add (false);		
		}
		myInfo.haveWeapons [3] = true;
		myInfo.haveWeapons [9] = true;		
		string name = PlayerPrefs.GetString ("PlayerName");
		string originalKey = name + "info";
		print ("Saved!");
		string serializedInfo = myInfo.Serialize ();
		PlayerPrefs.SetString (originalKey, serializedInfo);
		Unique ();
		PlayerPrefs.Save ();
		menuObj.GetComponent<TweenPosition> ().PlayReverse ();
		firstTimeObj.SetActive (false);
		mainMenuObj.SetActive (true);
		LoadInfo ();
	}
	public void Quit()
	{
		print ("Application Quit!");
		Application.Quit ();
	}	
	public void GetOptions()
	{
		// Sensitivity is stored on a 0 to 5 scale while the slider runs 0 to 1, so the stored
		// value is divided by 5; the default of 2 puts the slider at 0.4. MovingSensitivitySlider
		// multiplies by 5 to store it back.
		float buff_jautrumas = PlayerPrefs.GetFloat ("jautrumas") / 5.0f;
		print (buff_jautrumas * 5 + string.Empty);
		float buff_music = PlayerPrefs.GetFloat ("Music");
		// Applies the saved quality level and shows its name; qualityNames must cover that index.
		quality = PlayerPrefs.GetInt ("quality");
		QualitySettings.SetQualityLevel (quality);
		qualityText.text = qualityNames [quality];
		sensitivitySlider.sliderValue = buff_jautrumas;
		musicSlider.sliderValue = buff_music;
	}
	public void MovingSensitivitySlider()
	{
		float buff = sensitivitySlider.sliderValue * 5.0f;
		PlayerPrefs.SetFloat ("jautrumas", buff);
		print ("jutrumas : " + buff + string.Empty);
	}	
	public void MovingMusicSlider()
	{
		PlayerPrefs.SetFloat ("Music", musicSlider.sliderValue);
	}
	public void QualityUp()
	{
		// Moves one level within the configured range, then stores the level QualitySettings
		// actually reports, so the label and the pref follow it.
		QualitySettings.IncreaseLevel (true);
		quality = QualitySettings.GetQualityLevel ();
		PlayerPrefs.SetInt ("quality", quality);
		qualityText.text = qualityNames [quality];
	}
	public void QualityDown()
	{
		QualitySettings.DecreaseLevel (true);
		quality = QualitySettings.GetQualityLevel ();
		PlayerPrefs.SetInt ("quality", quality);
		qualityText.text = qualityNames [quality];
	}
	void Update ()
	{

		// Weapon stats are on a 0 to 100 scale, mapped to a 0 to 1 fill. Each frame a bar closes
		// deltaTime × 3 of the remaining gap (for example, 5% per frame at 60 fps), so switching
		// weapons animates the bars.
		if (weaponInfo != null) {
			float damageBuff = weaponInfo.damage / 100.0f;
			float rateBuff = weaponInfo.rate / 100.0f;		
			float accuracyBuff = weaponInfo.accuracy / 100.0f;
			damageSprite.fillAmount = Mathf.Lerp(damageSprite.fillAmount,damageBuff,Time.deltaTime*3.0f);
			rateOfFireSprite.fillAmount = Mathf.Lerp(rateOfFireSprite.fillAmount,rateBuff,Time.deltaTime*3.0f);
			accuracySprite.fillAmount = Mathf.Lerp(accuracySprite.fillAmount,accuracyBuff,Time.deltaTime*3.0f);
		}
	}
	public void OpenLoadOut()
	{
		ShowLeftAds ();
		// Forward tweens slide the panel in and the menu away; the Close methods play both tweens
		// in reverse.
		loadOutObj.GetComponent<TweenPosition> ().PlayForward ();
		menuObj.GetComponent<TweenPosition> ().PlayForward ();
	}
	public void CloseLoadOut()
	{
		DisableAds ();
		menuObj.GetComponent<TweenPosition> ().PlayReverse ();
		loadOutObj.GetComponent<TweenPosition> ().PlayReverse ();
	}
	public void OpenStatusOut()
	{
		ShowCenterAds ();
		statusObj.GetComponent<TweenPosition> ().PlayForward ();
		menuObj.GetComponent<TweenPosition> ().PlayForward ();
	}
	public void CloseStatusOut()
	{
		DisableAds ();
		menuObj.GetComponent<TweenPosition> ().PlayReverse ();
		statusObj.GetComponent<TweenPosition> ().PlayReverse ();
	}	
	/// <summary>
	/// Runs every 0.2 s after LoadInfo. It refreshes the currency and rank labels, then reads the
	/// grid's centered item and rebuilds the buy and equip buttons for it.
	/// </summary>
	void CheckCenter()
	{
		//STATISTIKA
		int rankNr = (myInfo.rank + 1);
		rankLabel.text = "Rank: " + rankNr;
		dollarLabel.text = myInfo.money + " $";
		diamondLabel.text = string.Empty + myInfo.diamonds;
		moneyStat.text = myInfo.money + string.Empty;
		diamondStat.text = myInfo.diamonds + string.Empty;
		centeredObject = grid.GetComponent<UICenterOnChild> ().centeredObject;
		// A new selection closes the slot chooser through Changed.
		if (centeredObject != lastObj) {
			hasChanged = true;
			Changed ();
		}
		else
		{
			hasChanged = false;		
		}
		weaponInfo = centeredObject.GetComponent<ShopWeaponInfo> ();
		// Sent on every poll, not only on a change. DontRequireReceiver avoids an error when the
		// object has no Set method.
		weaponAnimator.SendMessage ("Set", weaponInfo.nrInGame, SendMessageOptions.DontRequireReceiver);
		nameLabel.text = weaponInfo.name;
		// weaponInfo.rank is compared with the one-based display rank. The weapon is available if
		// it is owned or its rank is reached; an owned weapon shows Equipped when it is in loadout
		// 0 and Equip otherwise.
		if ((weaponInfo.rank <= myInfo.rank + 1) || myInfo.haveWeapons[weaponInfo.nrInGame]) {
			if(myInfo.haveWeapons [weaponInfo.nrInGame]) {
				if (myInfo.loadouts[0].weaponNumbers.Contains (weaponInfo.nrInGame)) {
					equipedObj.SetActive (true);
					notEnoughObj.SetActive (false);
					equipObj.SetActive (false);
					diamonObj.SetActive (false);
					moneyObj.SetActive (false);			
				} else {
					equipedObj.SetActive (false);	
					notEnoughObj.SetActive (false);
					equipObj.SetActive (true);
					diamonObj.SetActive (false);
					moneyObj.SetActive (false);	
				}
			}
			else
			{
				diamonObj.SetActive (true);
				// Here the weapon is unowned but unlocked, so the diamond price is 30 + 10 ×
				// weapon rank (a rank 4 weapon costs 70). The money button appears only when
				// myInfo.money covers priceInC.
				if (weaponInfo.rank > myInfo.rank + 1)
				{
					priceInD = 50 + (weaponInfo.rank - (myInfo.rank+1)) * 30;
				}
				else if(weaponInfo.rank <= myInfo.rank + 1)
				{
					priceInD = 30 + weaponInfo.rank*10;
				}
				buyDiamondText.text = priceInD + string.Empty;
				if (myInfo.money >= weaponInfo.priceInC) {
					equipedObj.SetActive (false);	
					notEnoughObj.SetActive (false);
					equipObj.SetActive (false);
					moneyObj.SetActive (true);
					buyMoneyText.text = (weaponInfo.priceInC) + " $";
				} else {
					equipedObj.SetActive (false);			
					notEnoughObj.SetActive (true);
					notEnoughText.text = "YOU DO NOT HAVE ENOUGH FUNDS";
					equipObj.SetActive (false);
					moneyObj.SetActive (false);	
				}
			}
		}
		else {
			// Locked and unowned: the rank requirement is shown, and the diamond price is 70 +
			// (weapon rank − myInfo.rank + 1) × 30. Example: weapon rank 5 with myInfo.rank 2
			// gives 70 + 4 × 30 = 190.
			equipedObj.SetActive (false);			
			notEnoughObj.SetActive (true);
			equipObj.SetActive (false);
			moneyObj.SetActive (false);	
			notEnoughText.text = "RANK " + weaponInfo.rank + " REQUIRED";
			diamonObj.SetActive (true);
			if (weaponInfo.rank > myInfo.rank + 1)
			{
				priceInD = 70 + (weaponInfo.rank - myInfo.rank + 1) * 30;
			}
			buyDiamondText.text = priceInD + " D";
		}
		// Stored after the checks so the next poll can detect a new selection.
		lastObj = centeredObject;
	}
	public void BuyWithMoney()
	{
		// Deducts priceInC, marks the weapon owned and saves. The buttons update on the next
		// CheckCenter poll.
		if (myInfo.money >= weaponInfo.priceInC) {
			myInfo.money -= weaponInfo.priceInC;
			myInfo.haveWeapons [weaponInfo.nrInGame] = true;
			SaveInfo();
		}
		else
		{
			print("Not enough");
		}
	}
	void Changed ()
	{
		//equiping to physical slots
		slotsObject.SetActive (false);
		barsObject.SetActive (true);	
		
	}
	public void BackEquip()
	{
		slotsObject.SetActive (false);
		barsObject.SetActive (true);	
	}
	/// <summary>
	/// Shows the two slot choosers and highlights the weapons currently in the first two entries of
	/// loadout 0.
	/// </summary>
	public void Equip()
	{
		slotsObject.SetActive (true);
		barsObject.SetActive (false);	
		slots0Icons.SendMessage("ActivateOnly",myInfo.loadouts[0].weaponNumbers[0],SendMessageOptions.DontRequireReceiver);
		slots1Icons.SendMessage("ActivateOnly",myInfo.loadouts[0].weaponNumbers[1],SendMessageOptions.DontRequireReceiver);
	}
	public void Slot0()
	{
		// Replaces slot 0 of loadout 0 with the centered weapon, returns to the stat bars and
		// saves.
		myInfo.loadouts [0].weaponNumbers [0] = weaponInfo.nrInGame;
		slots0Icons.SendMessage ("ActivateOnly", weaponInfo.nrInGame, SendMessageOptions.DontRequireReceiver);
		slotsObject.SetActive (false);
		barsObject.SetActive (true);
		SaveInfo();
	}
	public void Slot1()
	{
		myInfo.loadouts [0].weaponNumbers [1] = weaponInfo.nrInGame;
		slots1Icons.SendMessage ("ActivateOnly", weaponInfo.nrInGame, SendMessageOptions.DontRequireReceiver);	
		slotsObject.SetActive (false);
		barsObject.SetActive (true);
		SaveInfo();
	}
	public void BuyWithDiamonds()
	{
		// Charges the priceInD computed by the latest CheckCenter poll.
		if (myInfo.diamonds >= priceInD) {
			myInfo.diamonds -= priceInD;
			myInfo.haveWeapons [weaponInfo.nrInGame] = true;
			print("Bought : " + weaponInfo.name);
			SaveInfo();
		}
		else
		{
				print("Not enough");
		}
		
	}
	[ContextMenu("Save")]
	void SaveInfo()
	{
		string name = PlayerPrefs.GetString ("PlayerName");
		string originalKey = name + "info";
		print ("Saved!");
		string serializedInfo = myInfo.Serialize ();
		PlayerPrefs.SetString (originalKey, serializedInfo);
		PlayerPrefs.Save ();
	}
	[ContextMenu("Clear Prefs")]
	void ClearPrefs()
	{
		// Deletes every pref, including "firstTime", so the next Start shows the new-player form.
		PlayerPrefs.DeleteAll ();
		Debug.Log ("Cleaned!");
	}
	[ContextMenu("Unique Random")]
	void Unique()
	{
		// Stores the generated id under "unique", which ReedemWait sends as device_id.
		string unique = MD5Encoder.GenerateUniqueID ();
		PlayerPrefs.SetString ("unique", unique);
		print (unique);	
	}
	
}
