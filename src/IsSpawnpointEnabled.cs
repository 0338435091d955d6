/*
 * Per-object spawn point switch; isEnabled is true unless a scene sets it.
 */
using UnityEngine;

public class IsSpawnpointEnabled : MonoBehaviour {
	public bool isEnabled = true;
}
