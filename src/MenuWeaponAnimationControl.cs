/*
 * Swaps the weapon model shown in the menu: Set tweens the holder out, and after timer seconds
 * Finished activates only the chosen model and tweens the holder back in.
 */
using UnityEngine;

public class MenuWeaponAnimationControl : MonoBehaviour 
{
	public GameObject[] animatedObjects;
	public float timer;
	public int which;
	public int whichNow = 999;
	void Start()
	{
		Set(9);
	}
	void Set(int w)
	{
		if (w != whichNow) {
			which = w;
			gameObject.GetComponent<TweenPosition> ().PlayReverse ();
			Invoke ("Finished", timer);		
		}
	}
	void Finished()
	{
		whichNow = which;
		for (int i = 0; i < animatedObjects.Length; i++) {
			animatedObjects[i].SetActive(false);		
		}
		animatedObjects [which].SetActive (true);
		gameObject.GetComponent<TweenPosition> ().PlayForward ();
	}
}
