using UnityEngine;

/// <summary>
/// One item of the store carousel; its name is the GameObject's name.
/// </summary>
public class ShopWeaponInfo : MonoBehaviour {
	public int damage;
	public int rate;
	public int accuracy;
	public int rank;
	public int nrInGame;
	public int priceInC;
}
