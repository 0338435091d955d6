/*
 * A serializable holder for a list of weapon numbers, with no logic.
 */
using System.Collections.Generic;

[System.Serializable]
public class Loadout {
	public List<int> weaponNumbers;
}
