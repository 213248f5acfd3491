using UnityEngine;

/// <summary>
/// Holds the icon colours shared by all modal actions; the first instance to wake becomes main and
/// later ones are ignored.
/// </summary>
public class RiftTestModalGlobals : MonoBehaviour {
	public static RiftTestModalGlobals main;
	
	public Color iconColorBase;
	public Color iconColorOver;
	public Color iconColorDown;

	public void Awake()
	{
		if (!main) { main = this; }
	}
}
