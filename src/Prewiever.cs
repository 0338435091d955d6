/*
 * Cycles through preview objects on each left mouse click, activating only the selected one and
 * showing its name in the label.
 */
using UnityEngine;

[System.Serializable]
public class PreviewClass{
	public string name;
	public GameObject obj;
}

public class Prewiever : MonoBehaviour {

	public PreviewClass[] objects;
	public UILabel text;
	public int obj;
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			obj ++;
			// Wraps to the first entry after the last, so with three objects starting at 0 clicks
			// select 1, 2, 0.
			if(obj >= objects.Length){
				obj = 0;
			}
			for(int i = 0; i < objects.Length; i ++){
				if(i != obj){
					objects[i].obj.SetActive(false);
				}
				else{
					objects[i].obj.SetActive(true);
					text.text = objects[i].name;
				}
			}
		}
	}
}
