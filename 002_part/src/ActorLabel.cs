/*
 * Serializable data pairing a condition string with a label text.
 */
using UnityEngine;

[System.Serializable]
public class ActorLabel
{
	public string condition;
	public string text;
}
