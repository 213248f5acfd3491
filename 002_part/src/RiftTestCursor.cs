/*
 * Fades the cursor in while any actor uses it and out otherwise, at two units per second, so a
 * full fade takes half a second; the first instance to wake becomes main.
 */
using UnityEngine;

public class RiftTestCursor : MonoBehaviour {
	public static RiftTestCursor main;
	
	public float baseAlpha;
	
	[HideInInspector]
	public int users;
	
	protected float alpha;
	
	public void Awake()
	{
		if (!main) { main = this; }
	}
	
	public void Update()
	{
		alpha = Mathf.MoveTowards(alpha, users > 0 ? 1.0f : 0.0f, Time.deltaTime * 2.0f);
		renderer.material.SetFloat("_Alpha", baseAlpha * alpha);
	}
}
