/*
 * Each late update, sets the text's alpha from a two-sample noise evaluated at sixteen times game
 * time.
 */
using UnityEngine;

public class GUITextFlicker : MonoBehaviour 
{
	protected Noise1 noise;

	public void Start()
	{
		noise = new Noise1(2);
		noise.samples[0] = 0.75f;
		noise.samples[1] = 1.0f;
	}

	public void LateUpdate()
	{
		Color c = guiText.material.GetColor("_Color");
		c.a = noise.Linear(Time.time*16.0f);
		guiText.material.SetColor("_Color", c);
	}
}
