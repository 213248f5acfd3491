/*
 * Produces the beam glitch. Each frame it blends noiseLevel toward an override and fires peaks on
 * separate X and Y channels at random times, then decays them. It publishes the results, along
 * with scale and speed, as global shader floats and jitters vectorTransform. A peak fired while
 * the blended level is above 0.25 raises "vector-glitch-peak", and above 0.01 it plays a random
 * click. While the simulation is glitched, XanaduNoiseSequencer steps or jumps through a list of
 * settings and pushes each one in through SetLevel, SetScale and SetSpeed.
 */
using UnityEngine;


public class XanaduNoise : MonoBehaviour 
{
	public static XanaduNoise main;
	
	public float noiseLevel;
	public float noiseScale;
	public float noiseSpeed;
	
	public float noiseLevelOverride;
	public float overrideBlend;
	
	public Transform vectorTransform;
	
	public AudioClip[] clicks;
	public float baseClickVolume;
	
	protected float peakRate;
	protected float peakX;
	protected float peakY;
	protected float peakXVelocity;
	protected float peakYVelocity;
	
	protected float timeoutX;
	protected float timeoutY;
	
	protected Noise1 noiseX;
	protected Noise1 noiseY;

	protected Noise1 noiseBed;
	
	protected float offset;
	protected float offsetVelocity;
	
	public void Awake()
	{
		if (!main)
		{
			main = this;
		}
	}
	
	public void Start()
	{
		noiseX = new Noise1(64);
		noiseY = new Noise1(64);
		noiseBed = new Noise1(64);
		
		// Each sample becomes 0.5 with a chance of 0.75, and Update's "* 2 - 1" maps 0.5 to zero
		// displacement.
		for (int i = 0; i < 64; i++)
		{
			if (Random.value > 0.25f)
			{
				noiseX.samples[i] = 0.5f;
			}
		}
		
		for (int i = 0; i < 64; i++)
		{
			if (Random.value > 0.25f)
			{
				noiseY.samples[i] = 0.5f;
			}
		}
	}
	
	public void TriggerGlitch()
	{
		timeoutX = timeoutY = 0;
	}
	
	public void SetLevel(float v)
	{
		noiseLevel = v;
		
		// Above 0.25 both timeouts are zeroed so new peaks fire on the next Update; at or below
		// 0.25, any current peaks are dropped at once.
		if (noiseLevel > 0.25f)
		{
			timeoutX = timeoutY = 0;
		}
		else
		{
			peakX = peakY = 0;
		}
	}
	
	public void SetScale(float v)
	{
		noiseScale = v;
	}
	
	public void SetSpeed(float v)
	{
		noiseSpeed = v;
	}
	
	public void Update()
	{	
		// blend noise level towards override
		float a = Mathf.Lerp(noiseLevel, noiseLevelOverride, overrideBlend);
	
		// increase rate as noise level goes down
		peakRate = 1 - a;
		
		// update timeouts
		timeoutX = Mathf.MoveTowards(timeoutX, 0, Time.deltaTime);
		timeoutY = Mathf.MoveTowards(timeoutY, 0, Time.deltaTime);

		// Clamp01 cuts off the negative half, so the bed is zero whenever the noise sample is at
		// or below 0.5.
		float n = Mathf.Clamp01(noiseBed.Cosine(Time.time * 0.1f) * 2 - 1) * Lerp.Linear(0,0.5f, a, 0.5f,0.5f);
		
		bool shouldClick = false;
		if (timeoutX == 0)
		{
			peakX = Mathf.Lerp(0.5f,1, Random.value) * a;
			// At a = 1, peakRate is 0 and the wait becomes 0.25–3 s × 0.01, which is 0.0025–0.03
			// s. At a = 0 the factor is 5, giving 1.25–15 s.
			timeoutX = Mathf.Lerp(0.25f,3.0f, Random.value) * Mathf.Lerp(0.01f, 5.0f, peakRate);
			// Restarts the positional jolt, which then decays over about half a second further
			// down.
			offset = 1f;
			
			if (a > 0.25f)
			{
				EventManager.TriggerEvent("vector-glitch-peak");
			}
			if (a > 0.01f)
			{
				shouldClick = true;
			}
		}
		
		if (timeoutY == 0)
		{
			peakY = Mathf.Lerp(0.5f,1, Random.value) * a;
			timeoutY = Mathf.Lerp(0.25f,3.0f, Random.value) * Mathf.Lerp(0.01f, 5.0f, peakRate);
			offset = 1f;
			
			if (a > 0.25f)
			{
				EventManager.TriggerEvent("vector-glitch-peak");
			}
			if (a > 0.01f)
			{
				shouldClick = true;
			}
		}
		
		
		if (shouldClick)
		{
			float v = (peakX + peakY) * baseClickVolume;
			// clicks must be non-empty. Volume adds both peaks, so if both channels fire in the
			// same frame the click is louder.
			AudioManager.PlayClip(clicks[(int) (Random.value * clicks.Length)], false, v);
		}
		
		// decay peaks
		peakX = Mathf.SmoothDamp(peakX, 0, ref peakXVelocity, 0.1f);
		peakY = Mathf.SmoothDamp(peakY, 0, ref peakYVelocity, 0.1f);
		
		// decay positional displacement
		offset = Mathf.SmoothDamp(offset,0, ref offsetVelocity, 0.5f);
		
		
		// add noise bed
		float x = Mathf.Clamp01(peakX * 2 + n);
		float y = Mathf.Clamp01(peakY * 2 + n);
		
		// set shader stuff
		Shader.SetGlobalFloat("_XanaduBeamNoiseOffsetX", x);
		Shader.SetGlobalFloat("_XanaduBeamNoiseOffsetY", y);
		

		float vnx = (noiseX.Cubic(Time.time * 0.1f) * 2 - 1) * 2;
		float vny = (noiseY.Cubic(Time.time * 0.1f) * 2 - 1) * 2;
		// At a zero blended level, or once offset has decayed, vectorTransform sits at the origin.
		vectorTransform.localPosition = new Vector3(vnx,vny,0) * offset * a;

		Shader.SetGlobalFloat("_XanaduBeamNoiseScale", noiseScale);
		Shader.SetGlobalFloat("_XanaduBeamNoiseSpeed", noiseSpeed);
	}
}


/// <summary>
/// One sequencer step: the level, scale and speed handed to XanaduNoise, plus the range that a
/// random hold time is drawn from.
/// </summary>
[System.Serializable]
public class XanaduNoiseSetting
{
	public float level;
	public float scale;
	public float speed;
	public float minDuration;
	public float maxDuration;
}


public class XanaduNoiseSequencer : MonoBehaviour
{	
	public bool randomize;
	public XanaduNoiseSetting[] sequence;
	
	[HideInInspector]
	public XanaduNoiseSetting activeSetting;
	[HideInInspector]
	public int cursor;
	[HideInInspector]
	public float timeout;
	
	public void Start()
	{
		cursor = 0;
		// Since timeout starts at 0, the first glitched frame applies a setting at once. In
		// ordered mode that setting is index 1, because cursor advances before it is used.
		timeout = 0;
	}
	
	public void Update()
	{
		if (XanaduSimulation.main.glitched)
		{
			// While not glitched the countdown pauses rather than resets.
			timeout = Mathf.MoveTowards(timeout, 0, Time.deltaTime);
			if (timeout == 0)
			{
				if (randomize)
				{
					// Random mode can pick the same setting twice in a row.
					cursor = (int) (Random.value * sequence.Length);
				}
				else
				{
					cursor = (cursor + 1) % (sequence.Length);
				}
				
				activeSetting = sequence[cursor];
				XanaduNoise.main.SetLevel(activeSetting.level);
				XanaduNoise.main.SetScale(activeSetting.scale);
				XanaduNoise.main.SetSpeed(activeSetting.speed);
				timeout = Mathf.Lerp(activeSetting.minDuration, activeSetting.maxDuration, Random.value);
			}
		}
	}
}
