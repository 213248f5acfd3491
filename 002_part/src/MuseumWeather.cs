/*
 * Runs the lightning: Update counts a random timeout down, starts a flash with random direction,
 * duration, attack and strobe, and eases shader blends on the sky, backlight and entrance
 * materials until the flash ends. TriggerLightning starts one on demand.
 */
using System;
using UnityEngine;

public class MuseumWeather : MonoBehaviour
{
	public static MuseumWeather main;
	
	public Transform sky;
	public Transform backlight;
	public Transform entranceTruck;
	public Transform entranceOutside;
	
	[HideInInspector]
	public bool lightning = false;
	
	[HideInInspector]
	public int direction = 0;
	
	[HideInInspector]
	public float timeout = 0;
	
	[HideInInspector]
	public float time = 0f;
	
	[HideInInspector]
	public float duration = 0f;
	
	[HideInInspector]
	public float attack = 0f;
	
	[HideInInspector]
	public float strobe = 0f;
	
	[HideInInspector]
	public float intensity = 0f;
	
	[HideInInspector]
	public float northIntensity = 0f;
	
	[HideInInspector]
	public float backlightIntensity = 0f;
	
	protected Noise1 noise1;
	
	public void Awake()
	{
		// Create singleton
		if(!main)
			main = this;
	}
	
	public void Start()
	{
		// Noise function to control light strobing opacity
		noise1 = new Noise1(64);
	}
	
	public void TriggerLightning(int direction, float duration, float attack, float strobe)
	{
			lightning = true;
			
			time = 0;
			timeout = 0;
			
			// Tween
			this.duration = duration;
			// attack and strobe arrive as 0 to 1 and are mapped onto the same ranges Update draws
			// at random, e.g. attack 0.5 gives 0.03.
			this.attack = Mathf.Lerp(.01f, .05f, attack);
			this.strobe = Mathf.Lerp(.1f, .25f, strobe);
	
			// Look up
			sky.renderer.material.SetFloat("_To", direction + 1);
	}

	public void Update()
	{
		// Decrease timeout
		timeout = Mathf.MoveTowards(timeout, 0, Time.deltaTime);
		if(timeout == 0 && !lightning)
		{
			// Call event
			EventManager.TriggerEvent("lightning");
	
			// Trigger lightning
			time = 0;
			lightning = true;
			
			// Select random direction that isn't the last one
			var last = direction;
			// Redraws until the direction differs from the previous flash, so two flashes in a row
			// never share a direction.
			while(true)
			{
				direction = (int)(UnityEngine.Random.value * 8);
				
				// Check if not last
				if(direction != last)
					break;
			}
			
			// Tween
			duration = UnityEngine.Random.Range(2, 5);
			attack = UnityEngine.Random.Range(.01f, .05f);
			strobe = UnityEngine.Random.Range(.1f, .25f);
	
			// Look up
			sky.renderer.material.SetFloat("_To", direction + 1);
		}
			
		if(lightning)
		{
			// Guards the divide by duration below; Update's integer Range yields 2, 3 or 4 s.
			if(Single.IsNaN(duration) || duration == 0)
				duration = 1;
			
			// Increment
			time = Mathf.MoveTowards(time, 1f, Time.deltaTime / duration);
				
			// Calculate intensity
			intensity = Lerp.EaseInOut(1f, 0f, time);
			intensity = Lerp.Linear(0, intensity, time, 0, attack);
			// Strobe noise weighs more as the flash fades: at intensity 1 the factor is 1, at 0.5
			// it is halfway to the noise sample.
			intensity *= Mathf.Lerp(1, noise1.Linear(Time.time * strobe), 1 - intensity);
			
			// Direction 0 gives |-1| = 1 and full strength; direction 4 gives 0 and half strength.
			northIntensity = Mathf.Lerp(.5f, 1f, Mathf.Abs(direction / 8f * 2 - 1)) * intensity;
			backlightIntensity = Mathf.Lerp(.75f, 1f, intensity);
			
			// Apply
			sky.renderer.material.SetFloat("_Blend", intensity);
			backlight.renderer.material.SetFloat("_Albedo", backlightIntensity);
			
			entranceTruck.renderer.material.SetFloat("_Blend", northIntensity);
			entranceOutside.renderer.material.SetFloat("_Blend", northIntensity);
			
			// Check if end
			if(time == 1f)
			{
				lightning = false;
				// Integer Range gives a pause of 0 to 9 whole seconds before the next automatic
				// flash.
				timeout = UnityEngine.Random.Range(0, 10);
			}
		}
	}
}
