using UnityEngine;

public class GranadeButton : MonoBehaviour {
	public WeaponManager manager;
	WeaponScript granade;

	public void Refill(WeaponScript weapon)
	{
		granade = weapon;
	}

	/// <summary>
	/// Drops a grenade while there is ammo.
	/// </summary>
	void OnClick()
	{
		if (granade.grenadeLauncher.ammoCount > 0)
			manager.DropGranade();
	}
}
