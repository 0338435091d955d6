using UnityEngine;

public class WeaponScript : MonoBehaviour {
	[System.Serializable]
	public class GrenadeLauncher
	{
		public int ammoCount;
	}
	public GrenadeLauncher grenadeLauncher;
	/// <summary>
	/// Whether this is the weapon in hand.
	/// </summary>
	public bool selected;

	void selectWeapon()
	{
		selected = true;
	}

	void deselectWeapon()
	{
		selected = false;
	}

	/// <summary>
	/// Throws one grenade.
	/// </summary>
	void GranadeOut()
	{
		grenadeLauncher.ammoCount--;
	}
}
