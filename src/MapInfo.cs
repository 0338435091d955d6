/*
 * Holds a map's name and display name, set in the Inspector.
 */
using UnityEngine;

public class MapInfo : MonoBehaviour 
{
	public string mapName;
	public string mapNameForDisplay;
	void Start()
	{
	}
	void Update()
	{
	}
}
