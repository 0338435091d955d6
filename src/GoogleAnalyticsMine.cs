using UnityEngine;

/// <summary>
/// The analytics service itself is not part of this program: its events are written to the log.
/// </summary>
public class GoogleAnalyticsMine : MonoBehaviour {

	/// <summary>
	/// Seconds since the game started, from the engine clock.
	/// </summary>
	public static float secondsInGame { get { return Time.time; } }

	public static void BannerNumber(string bannerId)
	{
		Debug.Log("Analytics: banner " + bannerId);
	}

	public static void ShowFullScreenAd(string network)
	{
		Debug.Log("Analytics: full screen ad " + network);
	}

	public static void UnityAdRewarded(int reward)
	{
		Debug.Log("Analytics: rewarded video " + reward);
	}
}
