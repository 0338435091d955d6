/*
 * Keeps the round's money and runs the between-wave shop for two weapon slots. Each slot holds an
 * index into iconPatern, prices and hasWeapon. The Left and Right methods step that index with
 * wraparound and skip the index held by the other slot. They then show either an owned weapon,
 * which becomes the slot's selection, or a tinted locked one with its price and buy button. Buying
 * deducts the price, marks the weapon owned and refreshes the slot. CloseShop passes the
 * selections' icons to WeaponManager.
 */
using UnityEngine;

public class ZombieWeaponShop : MonoBehaviour
{
	[System.Serializable]
	public class UI
	{
		public UILabel shopMoney;
		public UILabel gameMoney;
		public UILabel priceOne;
		public UILabel priceTwo;
		
		public GameObject buyOne;
		public GameObject buyTwo;
		
		public UIPanel shop;
		public UIPanel game;
		
		public WeaponIconContainer containerOne;
		public WeaponIconContainer containerTwo;
	}
	
	
	public int weaponOneNumber;
	public int weaponTwoNumber;
	public int weaponCount;
	
	public SinglePlayerDamage health;
	public WeaponScript granade;
	
	//Icon number patern
	public int[] iconPatern;
	public int[] prices;
	/// <summary>
	/// Replaced with 11 entries in Start, so iconPatern and prices longer than 11 would index past
	/// it.
	/// </summary>
	public bool[] hasWeapon;
	
	public int selectedOne = 0;
	public int selectedTwo = 0;
	public Color notUlocked;
	public UI ui;
	
	
	
	
	
	
	public int money;
	/// <summary>
	/// Grows only from positive AddMoney amounts, so it counts money earned this round, not money
	/// held.
	/// </summary>
	public int totalMoney;
	
	
	
	int granades;
	
	
	// Use this for initialization
	void Start ()
	{
		hasWeapon = new bool[11];
		
		// Cached launcher ammo at start, the amount RefillGranades restores.
		granades = granade.grenadeLauncher.ammoCount;
		
		// Weapons 0 and 1 start owned, with slot one on index 1 and slot two on index 0.
		hasWeapon[0] = true;
		hasWeapon[1] = true;
		ui.containerOne.ActivateOnlyAndSetColor(iconPatern[1],Color.white);
		health = GameObject.FindGameObjectWithTag("Player").GetComponent<SinglePlayerDamage>();
		weaponOneNumber = 1;
		selectedOne = 1;
		ui.containerTwo.ActivateOnlyAndSetColor(iconPatern[0],Color.white);
		weaponTwoNumber = 0;
		selectedTwo = 0;
	}
	
	public void OpenShop()
	{
		ui.shop.gameObject.SetActive(true);
		ui.game.gameObject.SetActive(false);
	}
	public void CloseShop()
	{
		ui.shop.gameObject.SetActive(false);
		ui.game.gameObject.SetActive(true);
		
		int iOne;
		int iTwo;
		
		// When either selection is 0, both icons come from the other selection. Otherwise iTwo
		// comes from selectedOne and iOne from selectedTwo.
		if(selectedOne == 0)
			iTwo = iconPatern[selectedTwo];
		else iTwo = iconPatern[selectedOne];
		
		if(selectedTwo == 0)
			iOne = iconPatern[selectedOne];
		else iOne = iconPatern[selectedTwo];
		
		print("Selected" +iTwo +" "+ iOne);
		
		GameObject.FindGameObjectWithTag("Manager").GetComponent<WeaponManager>().SetupWeaponsAgain(iTwo,iOne);
		
	}
	
	public void AddMoney(int add)
	{
	   // Spending passes a negative amount, so purchases lower money but not totalMoney.
	   if(add > 0)
		   TotalMoney(add); 
		money+=add;
		ui.gameMoney.text= money + " $";
		ui.shopMoney.text = money + " $";
	}
	
	void TotalMoney(int money)
	{
		totalMoney+=money;
	}
	
	public void Headshot()
	{
		// Added directly rather than through AddMoney, so headshot money is not counted in
		// totalMoney.
		money +=30;
		ui.gameMoney.text= money + " $";
		ui.shopMoney.text = money + " $";
	}
	
	public void OneLeft()
	{
		weaponOneNumber++;
		if(weaponOneNumber >= iconPatern.Length)
			weaponOneNumber = 0;
		
		// Steps again past the other slot's index, so both slots never show the same weapon.
		if(weaponOneNumber == weaponTwoNumber) 
		{OneLeft(); return;}
		
		if(hasWeapon[weaponOneNumber])
		{
			ui.containerOne.ActivateOnlyAndSetColor(iconPatern[weaponOneNumber],Color.white);
			ui.priceOne.gameObject.SetActive(false);
			// selectedOne changes only for owned weapons, so browsing a locked one keeps the last
			// owned selection.
			selectedOne = weaponOneNumber;
			ui.buyOne.SetActive(false);
		}
		else
		{
			ui.containerOne.ActivateOnlyAndSetColor(iconPatern[weaponOneNumber],notUlocked);
			ui.priceOne.gameObject.SetActive(true);
			ui.priceOne.text = prices[weaponOneNumber]+"$";
			ui.buyOne.SetActive(true);
		}
		
	}
	
	public void OneRight()
	{
		weaponOneNumber--;
		if(weaponOneNumber<0)
			weaponOneNumber = iconPatern.Length-1;
		
		if(weaponOneNumber == weaponTwoNumber) 
		{OneRight(); return;}
		
		if(hasWeapon[weaponOneNumber])
		{
			ui.containerOne.ActivateOnlyAndSetColor(iconPatern[weaponOneNumber],Color.white);
			selectedOne = weaponOneNumber;
			ui.priceOne.gameObject.SetActive(false);
			ui.buyOne.SetActive(false);
		}
		else
		{
		   ui.containerOne.ActivateOnlyAndSetColor(iconPatern[weaponOneNumber],notUlocked);
		   ui.priceOne.gameObject.SetActive(true);
		   ui.priceOne.text = prices[weaponOneNumber]+"$";
			ui.buyOne.SetActive(true);
		}
	}
	
	public void BuyOne()
	{
		if(prices[weaponOneNumber]<= money)
		{
			AddMoney(-prices[weaponOneNumber]);
			hasWeapon[weaponOneNumber] = true;
			// Steps back one so that OneLeft lands on the same index again, now owned, which
			// selects it and redraws it white. From index 0 it goes to -1 and back to 0.
			weaponOneNumber--;
			OneLeft();
		}
	}
	
	public void TwoLeft()
	{
		weaponTwoNumber++;
		if(weaponTwoNumber >= iconPatern.Length)
			weaponTwoNumber = 0;
		
		if(weaponTwoNumber == weaponOneNumber) 
		{TwoLeft(); return;}
		
		if(hasWeapon[weaponTwoNumber])
		{
			ui.containerTwo.ActivateOnlyAndSetColor(iconPatern[weaponTwoNumber],Color.white);
			ui.priceTwo.gameObject.SetActive(false);
			selectedTwo = weaponTwoNumber;
			ui.buyTwo.SetActive(false);
		}
		else
		{
		   ui.containerTwo.ActivateOnlyAndSetColor(iconPatern[weaponTwoNumber],notUlocked);
		   ui.priceTwo.gameObject.SetActive(true);
		   ui.priceTwo.text = prices[weaponTwoNumber]+"$";
			ui.buyTwo.SetActive(true);
		}
		
		print("Two left "+weaponTwoNumber);
	}
	
	public void TwoRight()
	{
		weaponTwoNumber-- ;
		if(weaponTwoNumber < 0)
			weaponTwoNumber = iconPatern.Length - 1;
		
		if(weaponTwoNumber == weaponOneNumber) 
		{TwoRight(); return;}
		
		if(hasWeapon[weaponTwoNumber])
		{
			ui.containerTwo.ActivateOnlyAndSetColor(iconPatern[weaponTwoNumber],Color.white);
			ui.priceTwo.gameObject.SetActive(false);
			selectedTwo = weaponTwoNumber;
			ui.buyTwo.SetActive(false);
		}
		else
		{
			ui.containerTwo.ActivateOnlyAndSetColor(iconPatern[weaponTwoNumber],notUlocked);
			ui.priceTwo.gameObject.SetActive(true);
			ui.priceTwo.text = prices[weaponTwoNumber]+"$";
			ui.buyTwo.SetActive(true);
		}
		print("Two right "+weaponTwoNumber);   
	}
	
	public void BuyTwo()
	{
		if(prices[weaponTwoNumber]<= money)
		{
			AddMoney(-prices[weaponTwoNumber]);
			hasWeapon[weaponTwoNumber] = true;
			weaponTwoNumber--;
			TwoLeft();
		}
	}
	
	
	public void RefillGranades()
	{
		// Strictly greater, so exactly 250 is not enough.
		if(money > 250)
		{
			AddMoney(-250);
			granade.grenadeLauncher.ammoCount = granades;
		}
	}
	
	//Recover full hp
	public void RefillHealth()
	{
		if(money > 300)
		{
			AddMoney(-300);
			// Restores current hp to the maximum held in health.health.hp.
			health.currentHp = health.health.hp;
		}
	}
}
