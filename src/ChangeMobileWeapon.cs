/*
 * When clicked, calls the method named in function on the manager's GameObject; no error if
 * nothing there handles it.
 */
using UnityEngine;

public class ChangeMobileWeapon : MonoBehaviour
{
	public string function;

	public WeaponManager manager;

	private void OnClick()
	{
		manager.gameObject.SendMessage(function, SendMessageOptions.DontRequireReceiver);
	}
}
