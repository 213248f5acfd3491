using UnityEngine;
using System.Collections.Generic;
 
// Add FootstepCollection to support terrain based detection of different footstep sfx

// Plays character footstep sounds when hooked up to character animations via animation events.
 
// Requires CharacterPlatformMovement components since it needs to know what animation the
// character is currently playing.
 
[RequireComponent(typeof (CharacterPlatformMovement))]
public class CharacterFootsteps : MonoBehaviour {
	
	// Can have multiple different types of footsteps (e.g. one for each type of ground).
	public List<CharacterFootstepCollection> footstepCollections;
	
	// Reference to the CharacterPlatformMovement component
	protected CharacterPlatformMovement platformMovement;
	 
	// Keeps track of the last random sound chosen so we can choose a new one on the next turn.
	protected int lastFootstepIndex = 0;
	
	// The current footstep sfx to play based on what terrain the character is on.
	[HideInInspector]
	public CharacterFootstepCollection currentFootstepCollection;
	
	/// <summary>
	/// Needs at least one collection; an empty list throws here, and the first entry is the
	/// default.
	/// </summary>
	private void Awake () {
		
		// Choose default sound
		
		currentFootstepCollection = footstepCollections[0];

	}
	
	// Grab reference.
	public virtual void Start () {
		platformMovement = GetComponent<CharacterPlatformMovement>();
	}
	
	// Game should call this when character crosses into different terrain
	public void SetFootstepCollectionByName (string name) {
	
		// An unknown name leaves the current collection unchanged.
		foreach (CharacterFootstepCollection footstepCollection in footstepCollections) {
			if (footstepCollection.name == name) {
				currentFootstepCollection = footstepCollection;
				return;
			}
		}
		
	}
		
	// Picks the next footstep sound to play.
	public AudioClip GetRandomFootstepClip() {
		
		// Picks a clip that is different than the last clip played, so that the sounds have variety
		
		int nextFootstepIndex = lastFootstepIndex;
	 
		// Up to four draws try to avoid repeating the last clip; with a single clip it repeats
		// after the retries run out.
		int retries = 3;
		
	 	while (lastFootstepIndex == nextFootstepIndex && retries >= 0) {
			
			retries -= 1;
			
			// An empty sounds array makes Range return 0 and the index below throw.
			nextFootstepIndex = Random.Range(0, currentFootstepCollection.sounds.Length);
	    }
		
	    // Remember this one for next time.
	    lastFootstepIndex = nextFootstepIndex;
		
	    return currentFootstepCollection.sounds[nextFootstepIndex];
	
	}
	 
	// Called from the Walk and Run animation events.
	// The Walk and Run animation events should be set up to correspond with
	// the footfalls in each animation. The parameter "e" is a string that is used
	// to indicate whether it was a walk or a run event, and is used to ignore the event if the
	// character is not actually walking or running per the blend weight.
	 
	// Add additional Animation events with names like WalkLeftFoot and WalkRightFoot if the
	// footstep sound on the left foot is different from the footstep sound on the right foot
	public void OnFootstep (AnimationEvent e)  {
	
		// Ignore if character is standing still.
		if (platformMovement.idleState.weight < 0.5f) {
		
			// Ignore if character is not walking or running.
			if ((e.stringParameter == "Run" && platformMovement.runState.weight > 0.5f) || 
				(e.stringParameter == "Walk" && platformMovement.walkState.weight > 0.5f)) {
				
				// Actually play the footstep sfx.
				audio.clip = GetRandomFootstepClip();
	            // Uses the object's AudioSource, so one must be attached; each step cuts off the
	            // previous one.
	            audio.Play();
				
	        }
		
		}
	
	}
	
	/// <summary>
	/// Empty handler, kept so animation events with this name find a receiver.
	/// </summary>
	public void OnAnimationSoundEvent (AnimationEvent e) {
	
	}
	  
}
