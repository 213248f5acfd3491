/*
 * Tracks a skeleton's magnetism and glitch levels and feeds them to its mesh trails' shaders and
 * its shadow projector. The "degauss" event calls Degauss, whose strength falls off with distance
 * from the shared degauss position. Update then decays the effect over time and restores
 * magnetism.
 */
using UnityEngine;

public class SkeletonGlitch : MonoBehaviour
{
	[HideInInspector]
	public float gauss;
	[HideInInspector]
	public float glitch;
	[HideInInspector]
	public float magnetism;
    [HideInInspector]
    public float degaussTime;

    protected Noise1 noise;
	protected MeshTrailManager trailManager;

	public static Vector3 degaussPosition = Vector3.zero;
	public static float degaussSpeed = 0.05f;
	public static float degaussMinRange = 5f;
	public static float degaussMaxRange = 20f;

	protected Projector projector;
	protected Color projectorColor;
	protected float shadowSize;

	public void Awake() {
		trailManager = GetComponent<MeshTrailManager>();

		noise = new Noise1(64);
		gauss = 0;
		glitch = 0;
		magnetism = 1;
	}

	public void Start() {
		EventManager.AddEventListener("degauss", Degauss, false);

		projector = transform.Find("Shadow").GetComponent<Projector>();
		// Copying the material stops colour changes from reaching other projectors that share it.
		projector.material = new Material(projector.material);
		projectorColor = projector.material.GetColor("_Color");

		//double the shadow size
		projector.orthographicSize *= 2f;
		shadowSize = projector.orthographicSize; 
	}

	public void Update() {
		// While degaussTime is above 0, magnetism drains toward 0 at degaussSpeed per second. Once
		// degaussTime decays to 0 (taking 2 s from 1), magnetism recovers toward 1.
		magnetism = Mathf.MoveTowards(magnetism, degaussTime > 0 ? 0 : 1, Time.deltaTime * degaussSpeed);
		degaussTime = Mathf.MoveTowards(degaussTime, 0, Time.deltaTime * 0.5f);

		glitch = degaussTime;
		gauss = degaussTime + magnetism;

		float noise = this.noise.Cubic(Time.time * 0.5f);

		if (glitch > 0) {
			trailManager.delta = Mathf.Lerp(0.5f, 1, noise) * glitch;
		}

		foreach(MeshTrail trail in trailManager.meshTrails) {
			trail.frameMaterial.SetFloat("_SkeletonGlitch", glitch);
			trail.renderer.material.SetFloat("_SkeletonGlitch", glitch);

			trail.frameMaterial.SetFloat("_SkeletonGauss", gauss);
			trail.renderer.material.SetFloat("_SkeletonGauss", gauss);
		}

		//update projector color and size
		projector.material.SetColor("_Color", projectorColor * Mathf.Lerp(1.0f, 0.5f, magnetism));
		// The shadow is half its base colour at full magnetism and full colour at zero magnetism.
		// Its size grows up to three times while degaussTime is high.
		projector.orthographicSize = Mathf.Lerp(shadowSize, shadowSize * 3, degaussTime);
	}

	public void Degauss() {
		float distance = Vector3.Distance(transform.position, degaussPosition);

		// Strength is 1 inside degaussMinRange, 0 beyond degaussMaxRange, and linear between. With
		// ranges 5 and 20 at distance 12.5, strength = 1 - 7.5/15 = 0.5, so magnetism 1 becomes
		// degaussTime 0.5 and magnetism 0.5.
		float strength = 1f - Mathf.Clamp01((distance - degaussMinRange) / (degaussMaxRange - degaussMinRange));

		//Degauss
		degaussTime = 1f * magnetism * strength;

		//Reduce magnetism by applied occurences
		magnetism = Mathf.Clamp01(magnetism - strength);
	}
}
