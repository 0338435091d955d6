/*
 * A single static flag, aimed, shared by every script without needing an instance.
 */
using UnityEngine;

public class IronSight : MonoBehaviour {
	public static bool aimed;
}
