using UnityEngine;

/// <summary>
/// On each map of the zombie map picker, beside MapInfo. A permanent unlock is kept in PlayerPrefs.
/// </summary>
public class RoomZombieLocked : MonoBehaviour {
	public bool locked;
	public int priceInDiamonds;

	void Awake()
	{
		if (PlayerPrefs.GetInt(Key()) == 1)
			locked = false;
	}

	string Key()
	{
		return "unlocked" + GetComponent<MapInfo>().mapName;
	}

	/// <summary>
	/// Opens the map for this visit only.
	/// </summary>
	public void Unlock()
	{
		locked = false;
	}

	public void UnlockPermanent()
	{
		locked = false;
		PlayerPrefs.SetInt(Key(), 1);
		PlayerPrefs.Save();
	}
}
