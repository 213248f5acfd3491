/*
 * A serializable pair of a name and the Transform that OverworldLocationList places the truck at.
 */
using UnityEngine;

[System.Serializable]
public class OverworldLocation { 
	public string name;
	public Transform transform;
}
