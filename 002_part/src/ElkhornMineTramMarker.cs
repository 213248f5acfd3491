/*
 * A marker that, after Drop, slides from an origin to a target at 20 units per second. Its
 * intensity climbs toward 0.25 on the way, jumps to 2 on arrival, then fades at 0.5 per second.
 * Intensity is scaled by the tram light's toggle multiplier, and main holds the first instance.
 */
using UnityEngine;

public class ElkhornMineTramMarker : MonoBehaviour {
	public static ElkhornMineTramMarker main;

	public ElkhornMineTramLight tramLight;
	
	[HideInInspector]
	public Vector3 target;
	[HideInInspector]
	public float intensity;
	[HideInInspector]
	public bool end;

	protected float distance;

	[HideInInspector]
	public bool lifted = true;

	public void Start() {
		if (!main) {
			main = this;
		}
		end = true;
		lifted = false;
	}

	public void Lift() {
		lifted = true;
	}
	
	public void Drop(Vector3 origin, Vector3 t) {
		end = false;
		lifted = false;
		target = t;
		transform.position = origin;
		distance = Vector3.Distance(origin, t);
	}
	
	public void Update() {
		if (!end) {
			transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * 20.0f);
			float d = Vector3.Distance(transform.position, target);
			// Example: halfway along, d / distance = 0.5, so intensity is 0.125.
			intensity = (1 - d / distance) * 0.25f;
			if (d < 0.01f) {
				end = true;
				intensity = 2;
			}
		} else {
			intensity = Mathf.MoveTowards(intensity, 0.0f, Time.deltaTime * 0.5f);
		}
		
		// Applied every frame, so the marker fades out while the light is off.
		intensity *= tramLight.toggleMultiplier;
	}
}
