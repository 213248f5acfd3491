/*
 * Keeps a sitting skeleton cycling between three sitting clips. Start gives every clip a random
 * phase at weight zero, and Update cross-fades from the previous clip to the active one. Every 20
 * to 60 seconds it picks a new clip that differs from the active one.
 */
using UnityEngine;

public class DistillerySkeletonSitting : MonoBehaviour {
	
	// Skeletons have three variations for sitting
	protected AnimationState sit1;
	protected AnimationState sit2;
	protected AnimationState sit3;
	protected AnimationState lastAnim;
	protected AnimationState activeAnim;

	// Blend between the animations
	protected float blendTime;
	protected float timeout;
	protected AnimationState[] allAnims;

	public void Start () {
		foreach (AnimationState anim in animation) {
			anim.normalizedTime = Random.value;
			anim.enabled = true;
			anim.weight = 0;
		}

		// Setup the animations
		sit1 = animation["SkeletonSit1"];
		sit2 = animation["SkeletonSit2"];
		sit3 = animation["SkeletonSit3"];
		lastAnim = activeAnim = sit1;

		allAnims = new AnimationState[3];
		allAnims[0] = sit1;
		allAnims[1] = sit2;
		allAnims[2] = sit3;

		timeout = Mathf.Lerp(20, 60, Random.value);
	}

	public void Update () {
		// blendTime rises from 0 to 1 over two seconds at 0.5 per second. The outgoing clip gets 1
		// - w, so the weights of the pair always sum to one.
		blendTime = Mathf.MoveTowards(blendTime, 1, Time.deltaTime * 0.5f);

		float w = Lerp.EaseInOut(0, 1, blendTime);
		lastAnim.weight = 1 - w;
		activeAnim.weight = w;

		// Update timeout
		timeout = Mathf.MoveTowards(timeout, 0, Time.deltaTime);
		if (timeout == 0) {
			timeout = Mathf.Lerp (20, 60, Random.value);
			
			AnimationState anim;
			while (true) {
				// Get next animation
				anim = allAnims[(int)(Random.value * allAnims.Length)];
				
				// Only stop if different
				if (anim != activeAnim) {
					break;
				}
			}
			
			// Resetting blendTime to 0 starts a new two-second fade from the old clip to the one
			// just picked.
			lastAnim = activeAnim;
			activeAnim = anim;
			blendTime = 0;
		}
	}
}
