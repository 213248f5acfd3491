using UnityEngine;

/// <summary>
/// The bureau's lights-down blend: 0 with the lights up, 1 with them down. The streetlamps, crabs,
/// files and wanderers read blend; this component dims its own lights with it, from their authored
/// intensity at 0 to nothing at 1, and publishes it to shaders as _BureauLightingBlend.
/// </summary>
public class BureauLighting : MonoBehaviour
{
	public static BureauLighting main;

	public float blend;

	public Light[] lights;

	protected float[] intensities;
	protected float appliedBlend = -1.0f;

	public void Awake()
	{
		if (!main)
		{
			main = this;
		}
	}

	public void Start()
	{
		if (lights == null)
		{
			lights = new Light[0];
		}

		// The authored values are the lights-up end of the fade.
		intensities = new float[lights.Length];
		for (int i = 0; i < lights.Length; i++)
		{
			intensities[i] = lights[i].intensity;
		}

		Apply();
	}

	public void Update()
	{
		Apply();
	}

	protected void Apply()
	{
		if (blend == appliedBlend)
		{
			return;
		}
		appliedBlend = blend;

		Shader.SetGlobalFloat("_BureauLightingBlend", blend);

		for (int i = 0; i < lights.Length; i++)
		{
			lights[i].intensity = intensities[i] * (1.0f - blend);
			// A light fully down is switched off.
			lights[i].enabled = blend < 1.0f;
		}
	}
}
