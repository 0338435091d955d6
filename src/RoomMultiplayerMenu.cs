/*
 * A Photon behaviour whose only state is a public isPaused flag.
 */
using UnityEngine;

public class RoomMultiplayerMenu : Photon.MonoBehaviour {
	public bool isPaused;
}
