/*
 * Runs a timed gesture sequence: delayed callbacks at 1, 3, 6, 9 and 12 seconds enter Idle1, blend
 * in Idle2 and Idle3, hand Idle3's current weight to Update for easing, and finally exit layer 0.
 */
using UnityEngine;

public class GestureTest : MonoBehaviour
{
	public CharacterGestures gestures;

	protected bool doTheLerp;
	protected float v;

	public void Start()
	{
		StartCoroutine(TimeUtils.Delay(delegate {
			gestures.Enter("Idle1");
		}, 1));
		
		StartCoroutine(TimeUtils.Delay(delegate {
			gestures.Blend("Idle2", 0.5f, 1, Mathf.Infinity);
		}, 3));
		
		StartCoroutine(TimeUtils.Delay(delegate {
			gestures.Blend("Idle3", 1, 1, Mathf.Infinity);
		}, 6));
		
		StartCoroutine(TimeUtils.Delay(delegate {
			doTheLerp = true;
			v = gestures.gesturesByName["Idle3"].weight;
		}, 9));
		
		StartCoroutine(TimeUtils.Delay(delegate {
			doTheLerp = false;
			gestures.ExitLayer(0);
		}, 12));
	}
	
	public void Update()
	{
		if (this.doTheLerp)
		{
			// Eases the weight toward 0.5 at 0.5 per second, so a weight of 1.0 reaches 0.5 after
			// one second and then holds until the 12-second callback stops it.
			v = Mathf.MoveTowards(v, 0.5f, Time.deltaTime * 0.5f);
			gestures.Blend("Idle3", v, 0, Mathf.Infinity);
		}
	}
}
