/*
 * Stands in for a station without animation. When its event fires, it locks its track for
 * processDuration plus up to half a second of random extra. It then counts down each frame, and
 * when the count reaches zero it unlocks and shifts the track.
 */
using UnityEngine;

public class DistilleryBottlingPlaceholderStation : MonoBehaviour {

	public int track;
	public float processDuration = 2;
	public string eventName;

	protected bool busy;
	protected float timeout;

	public void Start () {
		EventManager.AddEventListener (eventName, OnTriggerStation);
	}

	public void OnTriggerStation () {
		busy = true;
		timeout = processDuration + Random.value * 0.5f;
		DistilleryBottling.main.LockTrack (track);
	}

	public void Update () {
		if ( busy ) {
			// The ray's length shows the remaining time in the Scene view.
			Debug.DrawRay (transform.position, Vector3.up * timeout, Color.yellow);
			timeout = Mathf.MoveTowards (timeout, 0, Time.deltaTime);
			if ( timeout == 0 ) {
				// Unlock comes before Shift; otherwise Shift would return early while this lock is
				// still counted.
				busy = false;
				DistilleryBottling.main.UnlockTrack (track);
				DistilleryBottling.main.Shift (track);
			}
		}
	}

}
