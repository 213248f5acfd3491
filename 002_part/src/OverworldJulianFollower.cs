/*
 * Two frames after Start, moves this object one unit up and one right of its bird's target, then
 * calls SetLastProperties.
 */
using UnityEngine;

public class OverworldJulianFollower : MonoBehaviour { 
	public void Start () {
		StartCoroutine(TimeUtils.DelayFrames(() => {
			JulianOverworldBird bird = GetComponent<JulianOverworldBird>();
			
			transform.position = bird.target.position + Vector3.up + Vector3.right;
			
			bird.SetLastProperties();
		}, 2));
	}
}
