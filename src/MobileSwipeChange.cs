/*
 * Empty component: Start and Update contain no code.
 */
using UnityEngine;

public class MobileSwipeChange : MonoBehaviour
{
	void Start()
	{
	}
	void Update()
	{
	}
}
