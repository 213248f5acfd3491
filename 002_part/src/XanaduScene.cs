/*
 * Serializable pairing of a scene name with its root GameObject.
 */
using UnityEngine;

[System.Serializable]
public class XanaduScene
{
	public string name;
	public GameObject root;
}
