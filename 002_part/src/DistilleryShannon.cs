/*
 * Plays a character's degauss effect. A button press sums degaussTime over every SkeletonGlitch
 * gathered in Start and turns the total into a cubed light intensity and a sound volume for a
 * randomly chosen clip. A "shannon-degauss" event starts a chest-only animation. Update fades the
 * light and, while that animation plays and the character has idled over half a second, turns it
 * toward doolittle. Past 80% of the clip it follows doolittle again.
 */
using UnityEngine;

public class DistilleryShannon : MonoBehaviour {

	public CharacterManager doolittle;
	
	public Transform degausser;
	public Transform turnTo;
	
	public AudioClip click;
	
	public AudioClip[] sounds;
	public AudioSource degaussSource;
	
	public Light degaussLight;
	
	protected AnimationState degauss;
	
	protected CharacterManager manager;
	protected CharacterPlatformMovement platform;
	
	protected float idleTime;
	
	protected bool turnToDoolittle;
	
	protected SkeletonGlitch[] glitches;
	
	protected float degaussLightVelocity;
	
	public void Start ()
	{
		manager = GetComponent<CharacterManager>();
		platform = GetComponent<CharacterPlatformMovement>();
		
		degauss = animation["ShannonDegauss"];
		degauss.layer = 100;
		
		// Restricts the high-layer clip to the chest and its children, so other bones keep their
		// own animation.
		degauss.AddMixingTransform(transform.Find("ShannonArmature/root/torso/chest"));
		
		degausser.localScale = Vector3.zero;
		
		glitches = FindObjectsOfType(typeof(SkeletonGlitch)) as SkeletonGlitch[];
		
		degaussLight.enabled = false;
		degaussLight.intensity = 0;
		
		EventManager.AddEventListener("shannon-degauss", StartDegauss, false);
		
		degaussSource.enabled = false;
	}
	
	public void OnPressDegaussButton ()
	{
		EventManager.TriggerEvent("degauss");
		
		var degaussness = 0f;
		
		foreach(var glitch in glitches)
		{
			degaussness += glitch.degaussTime;
		}
		
		// Worked example: a sum of 1.0 gives 0.75, then 1.0, then 0.8, which cubes to 0.512. Any
		// sum of 0.4 or less ends at 0.
		degaussness -= 0.25f;
		degaussness *= 4f * 1f/3f;
		degaussness = Mathf.Clamp01(degaussness);
		degaussness -= 0.2f;
		degaussness = Mathf.Clamp01(degaussness);
		
		var clip = sounds[(int)(Random.value * sounds.Length)];
		
		AudioSource.PlayClipAtPoint(click, transform.position, 0.6f);
		
		degaussLight.intensity = degaussness * degaussness * degaussness;
		degaussLight.enabled = true;
		
		degaussSource.enabled = true;
		degaussSource.clip = clip;
		degaussSource.volume = degaussness * degaussness * degaussness;
		degaussSource.Play();
	}
	
	public void Update ()
	{
		// Volume is only set on press, so a quiet press mutes the source from the next frame.
		if(degaussSource.volume < .01f) degaussSource.enabled = false;
		
		degaussLight.intensity = Mathf.SmoothDamp(degaussLight.intensity, 0f, ref degaussLightVelocity, .5f);
		if(degaussLight.intensity < .01f) degaussLight.enabled = false;
		
		if(platform.idleState.weight > .5f) 
		{
			idleTime += Time.deltaTime;
		}
		else
		{
			idleTime = 0;
		}

		if(degauss.enabled)
		{
			// The two eases multiply, so weight ramps up near the clip's start and down near its
			// end; the degausser's scale follows it.
			degauss.weight = Lerp.EaseInOut(0f, 1f, degauss.normalizedTime, 0, .2f);
			degauss.weight *= Lerp.EaseInOut(1f, 0f, degauss.normalizedTime, .8f, .2f);
			
			degausser.localScale = Vector3.one * degauss.weight;
			
			if(!turnToDoolittle && idleTime > .5f)
			{
				turnToDoolittle = true;
				
				var fwd = (doolittle.transform.position - transform.position).normalized;
				// Zeroing y keeps the turn horizontal, and the second normalize restores unit
				// length.
				fwd.y = 0;
				fwd.Normalize();

				turnTo.forward = fwd;
				// The target sits just behind the character, so moving to it is essentially a turn
				// in place.
				turnTo.position = transform.position - (turnTo.forward * .01f);
				
				manager.ClearFollow();

				manager.MoveTo(turnTo, (System.Action)null);
			}
			
			// The flag makes following resume only once per turn.
			if(degauss.normalizedTime > .8f && turnToDoolittle)
			{
				turnToDoolittle = false;
				
				manager.ClearMove();
				manager.Follow(doolittle);
			}
		}
	}
	
	public void StartDegauss()
	{
		// The guard stops a repeated event from restarting a clip that is already playing.
		if(!degauss.enabled)
		{
			degauss.normalizedTime = 0;
			animation.Play("ShannonDegauss");
			degauss.weight = 0;
		}
	}
}
