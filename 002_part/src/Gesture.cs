using UnityEngine;
using System;

// List of gestures represents main, transition, and overlay animations.
// Only one gesture can be active at a time.
// Entering a new gesture causes current one to exit.
// Gestures have speed and blend times associated with them.
// Gestures can be optionally be setup to be masked so only part of the character is animated. This can be used to create extra animations for subsets of the characters body, e.g. wave hand.

[System.Serializable]
public class Gesture : IComparable<Gesture> {

	// Name of the gesture (for sending event and setting default).
	public string name;

	// Optional. Animation to play before main clip.
	public AnimationClip inClip;

	// The name of the main clip.
	public AnimationClip mainClip;

	// Optional. Animation to play after main clip (if it is set to animate once instead of loop).
	public AnimationClip outClip;

	// Optional. Animate only the transform corresponding to this bone and its children.
	// If not set, it will blend this gesture layer with the base layer.
	public Transform mixingTransform;

	// Animation layer. Higher layer number override lower layer number
	// if character trying to perform two conflicting animation at the same time.
	public int layer;

	// Used for storing the gesture in an array in order by priority.
	public int CompareTo (Gesture other) {
		// Orders gestures by ascending layer; subtraction is fine for ordinary layer numbers but
		// overflows near int limits.
		return layer - other.layer;
	}

	/// <summary>
	/// Runtime state is not serialized, so every gesture starts Inactive with zero weights.
	/// </summary>
	[NonSerialized] [HideInInspector]
	public GestureState state;
	
	[NonSerialized] [HideInInspector]
	public float blendWeight;
	
	[NonSerialized] [HideInInspector]
	public float weight;

	// Time to transition into and out of main gesture.
	// Note: animations may have transition times baked into the beginning and ending frames, 
	// so you can have an instant transition between two gestures.
	public float blendTime = 0.5f;
	
	// Speed to play the gesture.
	public float clipSpeed = 1f;
	
	// Reference to the Animation component
	protected Animation animation;
	
	// The animation states dynamically created from the animations to allow layering.
	protected AnimationState inAnimState;
	protected AnimationState mainAnimState;
	protected AnimationState outAnimState;
	
	// The animation layer that this gesture should be animated on.
	protected int baseLayer;
	
	// Whether the main animation loop has been exited.
	protected bool mainLoopExit = false;
	
	// The current strength of the main animation loop.
	protected float mainLoopWeight = 0f;
	
	// Base weight to use when playing gesture.
	[NonSerialized] [HideInInspector]
	public float baseWeight = 1f;
	
	// Blending time corrected to be no more than half the 
	// length of the smallest of the transitions associated with the gesture.
	protected float adjustedBlendTime;
	
	// Store the Animation component and the animation layer to play the gesture on.
	public void Setup (Animation animation_, int baseLayer_ = 0) {
		// Each gesture gets its own base layer; in and out clips play on baseLayer + 1 above the
		// main clip.
		animation = animation_;
		baseLayer = baseLayer_;
	}
	
	// Gesture is reset by default.
	// To active it, it must be entered.
	// After entering it, behavior depends on type of animation.
	// If in and main animation exist, the in clip is played first and
	// the gesture enters the main clip after it is done.
	// If the main clip is a run-once animation (wrap mode), then the gesture is reset after the
	// clip is finished.
	// If the main clip is a loop animation, then the gesture will fade out when Exit is called, being
	// reset when it has faded out.
	// If an out animation exists, Exit will play the out animation, which after it is done, reset the gesture.
	public void Enter () {
	
		// Can restart while in progress, but not entered multiple times.
	
		if (state == GestureState.Inactive) {
			
			// Make sure no existing states or weights are present.
			Reset();
			
			// Clip is a minimum of 2 frames (1 keyframe) with arbitrary time between them.
			// Usually it is short (~30ms) to allow the animator to set up any interpolants
			// between the keyframes.
			// At it's default sample rate (30ms), the frame rate is 33 fps.
			adjustedBlendTime = Mathf.Min(blendTime, mainClip.length / clipSpeed / 2f);
			
			// Set up the main clip.
			animation.AddClip(mainClip, name + "_Main");
			// Clips are added under names prefixed with the gesture name, so two gestures with the
			// same name would share the same animation states.
			mainAnimState = animation[name + "_Main"];
			mainAnimState.layer = baseLayer;
			mainAnimState.speed = clipSpeed;
			
			if (mixingTransform != null) {
				mainAnimState.AddMixingTransform(mixingTransform);
			}
			
			// If there also an in animation, play that instead
			
			if (inClip != null) {
			
				state = GestureState.InClip;
				
				animation.AddClip(inClip, name + "_In");
				inAnimState = animation[name + "_In"];
				inAnimState.layer = baseLayer + 1;
				inAnimState.speed = clipSpeed;
				
				if (mixingTransform != null) {
					inAnimState.AddMixingTransform(mixingTransform);
				}
				
				// Blend for each animation will be handled in the Update method
				
				inAnimState.weight = 0f;
				// Starts at zero weight; UpdateInClip raises the weight from normalizedTime.
				inAnimState.time = 0f;
				inAnimState.enabled = true;
				
				adjustedBlendTime = Mathf.Min(adjustedBlendTime, inClip.length/clipSpeed/2f);

			} else {
			
				// Otherwise play the main animation, either once or in a loop.
				
				if (mainClip.wrapMode == WrapMode.Loop) {
					state = GestureState.MainClipLoop;
				} else {
					state = GestureState.MainClipOnce;
				}
			
				mainAnimState.weight = 0f;
				// The main clip is enabled right away only when there is no in clip; otherwise
				// UpdateInClip enables it near the end of the in clip.
				mainAnimState.time = 0;
				mainAnimState.enabled = true;
				
			}
			
			// If there is an out clip, set that up too.
			if (outClip != null) {
				
				// The out clip is added now but stays disabled until the main clip hands over to
				// it.
				animation.AddClip(outClip, name + "_Out");
				outAnimState = animation[name + "_Out"];
				outAnimState.layer = baseLayer + 1;
				outAnimState.speed = clipSpeed;
				
				if (mixingTransform != null) {
					outAnimState.AddMixingTransform(mixingTransform);
				}
				
				adjustedBlendTime = Mathf.Min(adjustedBlendTime, outClip.length / clipSpeed / 2f);
			}
		
		}
	
	}
	
	// Same as Enter, but skip the in clip.
	public void EnterMainLoop () {
		
		Enter();
		
		if (state != GestureState.Inactive && inClip != null) {
			// Setting the in clip to its end makes the next Update hand straight over to the main
			// clip.
			inAnimState.normalizedTime = 1f;
		}
		
	}
	
	// If the main clip is a loop gesture, it fades out.
	// Otherwise nothing happens, as the initial clip or it's result has been playing the whole time.
	public void Exit () {
	
		// Once-only clips ignore Exit and run to their end.
		if (state != GestureState.Inactive && mainClip.wrapMode == WrapMode.Loop) {
			mainLoopExit = true;
		}
		
	}
	
	// Reset gestures to their original state.
	public void Reset () {
		
		state = GestureState.Inactive;
	
		if (inAnimState != null) {
				inAnimState.enabled = false;
		}
		
		if (mainAnimState != null) {
			mainAnimState.enabled = false;
		}
		
		if (outAnimState != null) {
			outAnimState.enabled = false;
		}
		
		// Removing clips drops their animation states, so the references are nulled below and
		// rebuilt by the next Enter.
		if (animation != null) {
			if (animation[name + "_In"] != null) {
				animation.RemoveClip(name + "_In");
			}
			if (animation[name + "_Main"] != null) {
				animation.RemoveClip(name + "_Main");
			}
			if (animation[name + "_Out"] != null) {
				animation.RemoveClip(name + "_Out");
			}
		}
		
		inAnimState = null;
		mainAnimState = null;
		outAnimState = null;
		
		adjustedBlendTime = 0f;
		
		mainLoopExit = false;
		mainLoopWeight = 0f;
		
		// baseWeight is zeroed here but CharacterGestures sets it again each frame before Update.
		baseWeight = 0f;
		blendWeight = 0f;
		weight = 0f;
	
	}
	
	// Update the gesture.
	// Should be called in the CharacterManager's Update method.
	// The blendWeight should be set, and the weight will be computed.
	// Note: blendWeight can be changed wildly, without common sense restrictions like non-negativity, and won't break this system.
	// This way weight and blendWeight can be set independently and used for different purposes.
	public void Update () {
	
		if (state != GestureState.Inactive) {
			
			switch (state) {
			case GestureState.InClip:
				UpdateInClip();
				break;
			case GestureState.MainClipOnce:
				UpdateMainClipOnce();
				break;
			case GestureState.MainClipLoop:
				UpdateMainClipLoop();
				break;
			case GestureState.OutClip:
				UpdateOutClip();
				break;
			}
			
			// blendWeight caps the final weight, so a blend can only lower it.
			weight = Mathf.Min(weight, blendWeight);
		
		}
		
	}
	
	// Play the gesture from start to end.
	// After it is done, transition into the main gesture.
	// Calculates the weight of this gesture every frame.
	protected void UpdateInClip () {
	
		// Percentage of time that the clip is in transition.
		float blendTimeWeight = adjustedBlendTime / inAnimState.length;
		
		// Transition weight is inversely proportional to parabolic curve.
		// Note: can blend beyond 1 when animation blends with other overlay animations.
		float transitionWeight = weight = Lerp.EaseInOut(0f, 1f, inAnimState.normalizedTime, 0, blendTimeWeight);
		// The weight field keeps only the fade-in part, while the clip's own weight also fades out
		// near the end.
		transitionWeight *= Lerp.EaseInOut(1f, 0f, inAnimState.normalizedTime, 1 - blendTimeWeight, blendTimeWeight);
		
		// Apply weight overrides (if animations are being fine tuned or blended based on things like character speed)
		inAnimState.weight = Mathf.Min(transitionWeight * baseWeight, blendWeight);
		
		// At the last blend time, set up the main animation and begin blending it.
		if (inAnimState.normalizedTime > 1 - blendTimeWeight && !mainAnimState.enabled) {
			
			// Starts the main clip far enough in that the crossfade finishes as the in clip ends.
			// Example: blend 0.2, in clip 1.0 long at time 0.85 gives 0.05.
			mainAnimState.time = adjustedBlendTime - (inClip.length - inAnimState.time);
			mainAnimState.weight = 1 * baseWeight;
			mainAnimState.enabled = true;
			
			mainLoopWeight = 1f;
			
		}
		
		// If the animation is done, disable it and play the main clip.
		if (!inAnimState.enabled || inAnimState.normalizedTime >= 1) {
		
			inAnimState.weight = 0;
			inAnimState.enabled = false;
			
			mainLoopWeight = 1f;
			
			if (mainClip.wrapMode == WrapMode.Loop) {
				state = GestureState.MainClipLoop;
			} else {
				state = GestureState.MainClipOnce;
			}
		}
		 
	}
	
	// Animate everything in sync to main gesture.
	// When the gesture is nearly done, either in or out animation (whichever is available).
	// Calculates the weight of this gesture every frame.
	protected void UpdateMainClipOnce () {
	
		// Percentage of time that the clip is in a transition.
		float blendTimeWeight = adjustedBlendTime / mainAnimState.length;
		
		// Transition weight is inversely proportional to parabolic curve.
		// Note that this is only true if the in clip isn't there or the out clip isn't there.
		float weight_ = 1f;
		
		// The fade in or out happens here only when no in or out clip covers that transition.
		if (inClip == null) {
			weight_ *= Lerp.EaseInOut(0f, 1f, mainAnimState.normalizedTime, 0, blendTimeWeight);
		}
		
		if (outClip == null) {
			weight_ *= Lerp.EaseInOut(1f, 0f, mainAnimState.normalizedTime, 1 - blendTimeWeight, blendTimeWeight);
		}
		
		weight = weight_;
		
		// Apply weight overrides (if animations are being fine tuned or blended based on things like character speed)
		mainAnimState.weight = Mathf.Min(weight_ * baseWeight, blendWeight);
		
		// Set up the out animation and start blending it.
		if (outClip != null && mainAnimState.normalizedTime >= 1 - blendTimeWeight) {
			
			// Same timing offset as the in-to-main handover, so the out clip lines up with the end
			// of the main clip.
			outAnimState.time = adjustedBlendTime - (mainClip.length - mainAnimState.time);
			outAnimState.weight = 0f;
			outAnimState.enabled = true;
			state = GestureState.OutClip;
			
		}
	
		// If there is no out animation and the once-only main animation is done, remove it and reset gesture.
		if (outClip == null) {
		
			if (!mainAnimState.enabled || mainAnimState.normalizedTime >= 1) {
			
				mainAnimState.weight = 0;
				mainAnimState.enabled = false;
				
				Reset();
				
			}
			
		}
		
	}
	
	// Exit the gesture (with transition to an optional out animation) if Exit has been called.
	// Calculates the weight of this gesture every frame.
	protected void UpdateMainClipLoop () {
		
		// Moves the weight 0 to 1 over adjustedBlendTime; a zero blend time divides to infinity
		// and jumps at once.
		mainLoopWeight = Mathf.MoveTowards(mainLoopWeight, mainLoopExit ? 0 : 1, Time.deltaTime / adjustedBlendTime);
		mainLoopWeight = Mathf.Min(mainLoopWeight, blendWeight);
		
		float weight_ = Lerp.EaseInOut(0f, 1f, mainLoopWeight, 0, 1);
		weight = weight_;
		
		mainAnimState.weight = weight_ * baseWeight;
		
		if (mainLoopExit) {
			// An out clip takes over straight away without waiting for the loop to fade, and the
			// main clip fades while the out clip plays.
			if (outClip != null) {
				outAnimState.time = 0;
				outAnimState.weight = 0;
				outAnimState.enabled = true;
				state = GestureState.OutClip;
			}
			else if (mainLoopWeight == 0f) {
				mainAnimState.weight = 0;
				mainAnimState.enabled = false;
				Reset();
			}
		}
		
	}
	
	
	// Play the out animation.
	// When it's over, remove this gesture and reset it.
	// Calculates the weight of this gesture every frame.
	protected void UpdateOutClip () {
	
		// Percentage of time that the clip is in a transition.
		float blendTimeWeight = adjustedBlendTime / outAnimState.length;
		
		// Transition weight is inversely proportional to parabolic curve.
		float transitionWeight = Lerp.EaseInOut(0f, 1f, outAnimState.normalizedTime, 0, blendTimeWeight);
		weight = Lerp.EaseInOut(1f, 0f, outAnimState.normalizedTime, 1 - blendTimeWeight, blendTimeWeight);
		transitionWeight *= weight;
		
		// Apply weight overrides (if animations are being fine tuned or blended based on things like character speed)
		outAnimState.weight = Mathf.Min(transitionWeight * baseWeight, blendWeight);
		
		if (mainAnimState.enabled) {
			// Main is switched off once the out clip is past its fade-in.
			if (outAnimState.normalizedTime >= blendTimeWeight) {
				mainAnimState.enabled = false;
			}
		}
		
		// If the out animation is done, reset the gesture.
		if (!outAnimState.enabled || outAnimState.normalizedTime >= 1) {
		
			outAnimState.weight = 0;
			outAnimState.enabled = false;
			
			Reset();
		}
		
	}

}
