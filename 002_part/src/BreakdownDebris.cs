/*
 * Plays the BreakdownDebris clip when an object named Motorcycle enters the trigger. It can also
 * move and turn the first child of Object from its starting pose toward a final pose as the clip
 * plays.
 */
using UnityEngine;

public class BreakdownDebris : MonoBehaviour {
	public float speed = 1;
	public float transformTimeScale = 1;
	public bool transformDebris;
	public Vector3 finalOffset;
	public Vector3 finalEulers;
	public float transformTimeBias;
	
	protected Transform debrisObject;
	protected Vector3 initialOffset;
	protected Vector3 initialEulers;
	protected AnimationState debrisAnim;
	
	public void Start () {
		debrisAnim = animation["BreakdownDebris"];
		debrisAnim.speed = speed;
		
		var obj = transform.Find("Object");
		if (obj.childCount > 0 && transformDebris) {
			debrisObject = obj.GetChild(0);
			initialOffset = debrisObject.localPosition;
			initialEulers = debrisObject.localEulerAngles;
		} else {
			// With nothing to move, transforming is switched off, so Update does nothing.
			transformDebris = false;
		}
	}
	
	public void Update () {
		if (transformDebris) {
			float t = Lerp.Linear(0, 1, Mathf.Clamp01(debrisAnim.normalizedTime), transformTimeBias, transformTimeScale);
			debrisObject.localPosition = Vector3.Lerp(initialOffset, finalOffset, t);
			debrisObject.localEulerAngles = Vector3.Lerp(initialEulers, finalEulers, t);
		}
	}
	
	public void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "Motorcycle") {
			animation.Play("BreakdownDebris");
		}
	}
}
