using UnityEngine;

public class WhoKilledWho : MonoBehaviour {

	/// <summary>
	/// "rrggbb" hex of a colour, for NGUI's [rrggbb] colour tags.
	/// </summary>
	public static string ColorToHex(Color color)
	{
		return Channel(color.r) + Channel(color.g) + Channel(color.b);
	}

	static string Channel(float value)
	{
		return ((int)Mathf.Clamp(value * 255, 0, 255)).ToString("x2");
	}
}
