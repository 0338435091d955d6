/*
 * Manages a player's weapon slots: on Awake it builds the slot list from loadout 0 of the saved
 * player info (or a fixed pair when offline) plus catalogue entry 10, hides every weapon, and
 * registers itself with the on-screen buttons. Every switch runs through the SwitchWeapons
 * coroutine, which clears canSwitch until the swap finishes. The index field picks the current
 * entry of allWeapons, and indexes holds the matching catalogue positions used for icon messages.
 * Throwing a grenade moves to slot 2, and when that swap completes DoneSwitching sends GranadeOut
 * and then returns to slot 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class WeaponManager : MonoBehaviour
{
	[HideInInspector]
	public WeaponScript SelectedWeapon;
	public int index;
	public AudioClip takeInAudio;
	
	public List<WeaponScript> allWeapons;
	public List<WeaponScript> allWeaponsWeCanHave;
	public PlayerInfo playerInfo;
	
	GameObject defaultPrimaryWeap;
	GameObject defaultSecondaryWeap;
	
	/// <summary>
	/// Catalogue positions in allWeaponsWeCanHave, kept parallel to allWeapons so indexes[index]
	/// names the current weapon's catalogue number.
	/// </summary>
	List<int> indexes = new List<int>();
	
	[HideInInspector]
	public WeaponScript[] availableWeapons;
	/// <summary>
	/// False until TakeFirstWeapon runs, and false again for the whole of each SwitchWeapons call.
	/// </summary>
	bool canSwitch;
	
	public bool isOnline = true;
	
	public float SwitchTime = 0.5f;
	
	void Awake()
	{
		string name = PlayerPrefs.GetString("PlayerName");
		string playerInfoName = name + "info";
		
		playerInfo = PlayerInfo.Deserialize(PlayerPrefs.GetString(playerInfoName));
		
		if(isOnline)
		{
			// Each weaponNumbers entry is a position in allWeaponsWeCanHave, so any out-of-range
			// number throws here.
			for(int i = 0; i < playerInfo.loadouts[0].weaponNumbers.Count; i++)
			{
				allWeapons.Add(allWeaponsWeCanHave[playerInfo.loadouts[0].weaponNumbers[i]]);
				indexes.Add(playerInfo.loadouts[0].weaponNumbers[i]);
			}
		}
		else
		{
			allWeapons.Add(allWeaponsWeCanHave[9]);
			allWeapons.Add(allWeaponsWeCanHave[9]);
			
			indexes.Add(9);
			indexes.Add(9);
		}
		
		allWeapons.Add(allWeaponsWeCanHave[10]);
		indexes.Add(10);
		
		// GetComponentsInChildren without includeInactive skips inactive objects, so every child
		// is shown briefly to be collected, then hidden again.
		for(int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(true);
		}
		
		availableWeapons = gameObject.GetComponentsInChildren<WeaponScript>();
		
		for(int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
		
		for(int i = 0; i < allWeapons.Count; i++)
		{
			allWeapons[i].gameObject.SetActive(false);
		}
		
		GameObject.FindGameObjectWithTag("changeLeft").GetComponent<ChangeMobileWeapon>().manager = this;
		GameObject.FindGameObjectWithTag("changeRight").GetComponent<ChangeMobileWeapon>().manager = this;
		GameObject.FindGameObjectWithTag("reloadButton").GetComponent<ReloadButton>().manager = this;
		GameObject.FindGameObjectWithTag("granadeButton").GetComponent<GranadeButton>().manager = this;
		// The grenade button is refilled from catalogue entry 10, the same weapon appended as the
		// last slot.
		GameObject.FindGameObjectWithTag("granadeButton").GetComponent<GranadeButton>().Refill(allWeaponsWeCanHave[10]);
	}
	
	public void SetupWeaponsAgain(int one, int two)
	{
		// Old weapons are hidden before the list is cleared; afterwards they are no longer
		// reachable for hiding.
		for(int i = 0; i < allWeapons.Count; i++)
		{
			allWeapons[i].gameObject.SetActive(false);
		}
		
		allWeapons.Clear();
		
		allWeapons.Add(allWeaponsWeCanHave[one]);
		allWeapons.Add(allWeaponsWeCanHave[two]);
		allWeapons.Add(allWeaponsWeCanHave[10]);
		
		indexes.Clear();
		
		indexes.Add(one);
		indexes.Add(two);
		indexes.Add(10);
		
		// index is left unchanged, so TakeFirst shows whichever slot index already points to in
		// the new list.
		Invoke("TakeFirst", 0.1f);
	}
	
	void Start()
	{
		Invoke("TakeFirst", 0.1f);
	}
	
	void TakeFirst()
	{
		TakeFirstWeapon(allWeapons[index].gameObject);
	}
	
	/// <summary>
	/// 0 marks a pending grenade switch; 999 means none.
	/// </summary>
	int what = 999;
	
	public void DropGranade()
	{
		what = 0;
		print("drop");
		StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[2].gameObject));
		// index changes at once, before the coroutine finishes the swap.
		index = 2;
	}
	
	public void DoneSwitching()
	{
		if(what == 0)
		{
			BroadcastMessage("GranadeOut",SendMessageOptions.DontRequireReceiver);
			// Reset before SwitchBack so the following switch's DoneSwitching call does nothing,
			// ending the sequence.
			what = 999;
			StartCoroutine(SwitchBack());
		}
	}
	
	IEnumerator SwitchBack()
	{
		yield return new WaitForSeconds(0.3f);
		ChangeLeft();
	}
	
	/// <summary>
	/// ChangeLeft and ChangeRight behave identically: slot 0 goes to 1, and slot 1 or 2 goes to 0.
	/// </summary>
	public void ChangeLeft()
	{
		if(canSwitch)
		{
			if(index == 0)
			{
				StartCoroutine(SwitchWeapons(allWeapons[0].gameObject, allWeapons[1].gameObject));
				index = 1;
				gameObject.SendMessage("ChangeIcon", indexes[index]);
			}
			else
			{
				StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[0].gameObject));
				index = 0;
				gameObject.SendMessage("ChangeIcon", indexes[index]);
			}
		}
	}
	
	public void ChangeRight()
	{
		if(canSwitch)
		{
			if(index == 0)
			{
				StartCoroutine(SwitchWeapons(allWeapons[0].gameObject, allWeapons[1].gameObject));
				index = 1;
				gameObject.SendMessage("ChangeIcon", indexes[index]);
			}
			else
			{
				StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[0].gameObject));
				index = 0;
				gameObject.SendMessage("ChangeIcon", indexes[index]);
			}
		}
	}
	
	public void ReloadSend()
	{
		BroadcastMessage("Reload", SendMessageOptions.DontRequireReceiver);
		// The static aim flag is cleared on every reload request.
		IronSight.aimed = false;
	}
	
	void Update()
	{
		// While paused (timeScale near zero) the selection and key handling are skipped.
		if(Time.timeScale < 0.01f)
		{
			return;
		}
		
		SelectedWeapon = allWeapons[index];
		
		// SelectedWeapon is updated first, so it tracks index even when switching is impossible.
		if(allWeapons.Count < 2)
		{
			return;
		}
		
		// Cycles forward with wraparound: with three slots, index 2 goes to 0.
		if(Input.GetKeyDown(KeyCode.Alpha2) && canSwitch)
		{
			if(index < allWeapons.Count - 1)
			{
				StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[index + 1].gameObject));
				index++;
				gameObject.SendMessage("ChangeIcon", indexes[index]);
			}
			else
			{
				StartCoroutine(SwitchWeapons(allWeapons[allWeapons.Count - 1].gameObject, allWeapons[0].gameObject));
				index = 0;
				gameObject.SendMessage("ChangeIcon", indexes[index]);
			}
		}
		
		// Cycles backward with wraparound: index 0 goes to allWeapons.Count - 1.
		if(Input.GetKeyDown(KeyCode.Alpha1) && canSwitch)
		{
			if(index > 0)
			{
				StartCoroutine(SwitchWeapons(allWeapons[index].gameObject, allWeapons[index - 1].gameObject));
				index--;
				gameObject.SendMessage("ChangeIcon", indexes[index]);
			}
			else
			{
				StartCoroutine(SwitchWeapons(allWeapons[0].gameObject, allWeapons[allWeapons.Count - 1].gameObject));
				index = allWeapons.Count - 1;
				gameObject.SendMessage("ChangeIcon", indexes[index]);
			}
		}
	}
	
	public void TakeFirstWeapon(GameObject nextWeapon)
	{
		gameObject.SendMessage("ChangeIcon", indexes[index]);
		
		audio.clip = takeInAudio;
		audio.Play();
		
		nextWeapon.SetActive(true);
		nextWeapon.SendMessage("selectWeapon");
		
		canSwitch = true;
	}
	
	public IEnumerator SwitchWeapons(GameObject currentWeapon, GameObject nextWeapon)
	{
		canSwitch = false;
		
		// Only an active weapon receives deselectWeapon.
		if(currentWeapon.activeSelf)
		{
			currentWeapon.SendMessage("deselectWeapon");
		}
		
		// The old weapon stays visible for SwitchTime seconds, 0.5 by default.
		yield return new WaitForSeconds(SwitchTime);
		
		audio.clip = takeInAudio;
		audio.Play();
		
		currentWeapon.SetActive(false);
		nextWeapon.SetActive(true);
		nextWeapon.SendMessage("selectWeapon");
		
		canSwitch = true;
		
		// Lets a pending grenade switch continue once the grenade is in hand.
		DoneSwitching();
	}
}
