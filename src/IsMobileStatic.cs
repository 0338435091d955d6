using UnityEngine;

public class IsMobileStatic : MonoBehaviour {
	/// <summary>
	/// This is the mobile build.
	/// </summary>
	public static bool isMobile = true;
}
