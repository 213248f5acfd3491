/*
 * Sets a global shader colour, '_Obsolete', every frame from three Noise1 instances, one per
 * channel. Each is sampled at Time.time * scale, using Cubic when highQuality is set and Cosine
 * otherwise.
 */
using UnityEngine;

public class ObsoleteManager : MonoBehaviour {
	
	public bool highQuality;
	
	protected Noise1 r;
	protected Noise1 g;
	protected Noise1 b;
	
	public float scale = 1.0f;
	
	public void Start()
	{
		r = new Noise1(128);
		g = new Noise1(128);
		b = new Noise1(128);
	}
	
	public void Update()
	{
		float r,g,b;

		if (highQuality)
		{
			r = this.r.Cubic (Time.time * scale);
			g = this.g.Cubic (Time.time * scale);
			b = this.b.Cubic (Time.time * scale);	
		}
		else
		{
			r = this.r.Cosine (Time.time * scale);
			g = this.g.Cosine (Time.time * scale);
			b = this.b.Cosine (Time.time * scale);	
		}
		
		Shader.SetGlobalColor("_Obsolete", new Color(r, g, b, 1));
	}
}
