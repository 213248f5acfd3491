/*
 * Each frame, publishes this object's position, ranges and speed into SkeletonGlitch's static
 * degauss fields. The first instance to wake becomes main.
 */
using UnityEngine;

public class SkeletonDegausser : MonoBehaviour
{
	public static SkeletonDegausser main;
	public float speed = 0.033333335f;
	public float minRange = 5;
    public float maxRange = 20;

	public void Awake() {
		if (!main) main = this;
	}

	public void Update() {
		SkeletonGlitch.degaussSpeed = speed;
		SkeletonGlitch.degaussMinRange = minRange;
		SkeletonGlitch.degaussMaxRange = maxRange;
		SkeletonGlitch.degaussPosition = transform.position;
	}
}
