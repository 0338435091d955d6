/*
 * A click on this object calls ReloadSend on the assigned WeaponManager.
 */
using UnityEngine;

public class ReloadButton : MonoBehaviour {
	public WeaponManager manager;

	void OnClick()
	{
		manager.ReloadSend();
	}
}
