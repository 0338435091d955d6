/*
 * Animates a water surface by scrolling the main texture, and optionally the bump map, by an
 * offset that grows with elapsed time, and can also cycle through waterTex every changeRate
 * seconds.
 */
using UnityEngine;

public class MyWater : MonoBehaviour {

	public Texture[] waterTex;
	int i;
	public bool useChanger;
	public bool moveBump;
	public float scrollSpeedX = 0.5f;
	public float scrollSpeedY = 0.5f;
	public float changeRate = .1f;
	
	// Use this for initialization
	void Start () {
		if(useChanger){
			// Starts immediately; since Changer increments before indexing, the first texture
			// applied is waterTex[1] when there are two or more.
			InvokeRepeating("Changer",0,changeRate);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// With speed 0.5 on both axes, the offset reaches (1, 1) after 2 seconds.
		renderer.material.SetTextureOffset ("_MainTex", new Vector2(Time.time * scrollSpeedX, Time.time*scrollSpeedY)); 
		if(moveBump){
			renderer.material.SetTextureOffset ("_BumpMap", new Vector2(Time.time * scrollSpeedX, Time.time*scrollSpeedY)); 
		}
	}
	
	void Changer(){
		i ++;
		if(i >= waterTex.Length){
			i = 0;
		}
		renderer.material.mainTexture = waterTex[i];
	}
}
