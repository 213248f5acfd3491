/*
 * Loops a skeleton between startPosition and endPosition. At the start it takes a box, waits a
 * second and walks to the end, where it drops the box, waits a second and walks back. The
 * box-carrying walk is an overlay kept in step with the base walk and weighted in only while a box
 * is held; the box renderer is also shown only then.
 */
using UnityEngine;

public class DistillerySkeletonLoader : MonoBehaviour {
	public Transform startPosition;
	public Transform endPosition;
	public Transform box;
	protected CharacterManager manager;
	protected AnimationState walk;
	protected AnimationState walkWithBox;
	protected bool haveBox;
	protected SkeletonGlitch glitch;

	public void Start() {
		manager = GetComponent<CharacterManager>();
		glitch = GetComponent<SkeletonGlitch>();
		walk = animation["SkeletonWalk"];
		walkWithBox = animation["SkeletonWalkWithBox"];
		walkWithBox.layer = 50;
		// Speed 0, because its time is copied from the walk every LateUpdate.
		walkWithBox.speed = 0f;
		walkWithBox.weight = 0f;
		walkWithBox.enabled = true;
		manager.SetMobility(0f);
		manager.MoveTo(startPosition, OnReachedPallets);
	}

	public void LateUpdate() {
		if (haveBox) {
			// Follows the walk's weight, so the carry pose fades in and out with walking.
			walkWithBox.weight = 1f * walk.weight;
		} else {
			walkWithBox.weight = 0f;
		}

		walkWithBox.normalizedTime = walk.normalizedTime;

		box.renderer.enabled = haveBox;
		// The box's _Emit value is 1 minus the glitch's magnetism, so it falls as magnetism rises.
		box.renderer.material.SetFloat("_Emit", 1f - glitch.magnetism);
	}

	public void OnReachedTruck() {
		haveBox = false;
		// The one-second wait runs as a coroutine, and ClearMove drops the finished move before
		// the next one starts.
		StartCoroutine(TimeUtils.Delay(() => {
			manager.ClearMove();
			manager.MoveTo(startPosition, OnReachedPallets);
		}, 1f));
	}

	public void OnReachedPallets() {
		haveBox = true;
		StartCoroutine(TimeUtils.Delay(() => {
			manager.ClearMove();
			manager.MoveTo(endPosition, OnReachedTruck);
		}, 1f));
	}
}
