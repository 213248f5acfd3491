using UnityEngine;

/// <summary>
/// Owns Conway's lamp: it snaps the lamp to its joint's connected body every frame and plays the
/// lamp clip forward or backward to switch it. Switching also sets the d20's availability and which
/// light counts as the primary light.
/// </summary>
public class GasStationConway : MonoBehaviour {

	public static GasStationConway main;
	
	[HideInInspector]
	public float lamp;
	[HideInInspector]
	public bool lampEnabled;

	[HideInInspector]
	public NavMeshAgent agent;

	protected Transform lampTransform;
	protected Transform lampConstraint;
	protected AnimationState lampState;
	protected Light canopyLight; // Pointlight attached to gas canopy. 

	public virtual void Start() {
		if (!main) main = this;
		
		lampTransform = transform.Find("ConwayLamp");
		// The lamp follows the joint's connected body each Update in UpdateLamp.
		lampConstraint = lampTransform.GetComponent<CharacterJoint>().connectedBody.transform;
		
		lampState = animation["GasStationConwayLamp"];
		// Layer -1 sits below the default layer, so other clips take priority over the lamp clip.
		lampState.layer = -1;
		
		agent = GetComponent<NavMeshAgent>();
		canopyLight = transform.Find("/GasStation/CanopyLight").GetComponent<Light>();
	}
	
	public virtual void OnDestroy() {
		if (main == this) main = null;
	}

	public virtual void Update() {
		UpdateLamp();
	}
	
	public virtual void UpdateLamp() {
		lampTransform.position = lampConstraint.position;
	}
	
	// Turns the Lamp on and off. When turned on, lampEnabled will be true. 
	// The animation will take the value from lampState.enabled, not lampEnabled.
	public virtual void LampOn() {
		// The guard keeps a repeated LampOn from restarting the clip, but the d20 flag and light
		// choice below run on every call.
		if (!lampEnabled) {
			lampEnabled = true;
			lampState.enabled = true;
			lampState.weight = 1.0f;
			lampState.normalizedTime = 0;
			lampState.normalizedSpeed = 4;
		}
		
		GasStationD20.main.Available = false;
		
		// Only while Conway is above y -1 does the lamp become the primary light; below that the
		// current light stays.
		if (main.transform.position.y > -1) LineLightGlobal.main.primaryLight = GasStationConwayLamp.main.lampLight.light;
	}
	
	public virtual void LampOff() {
		if (lampEnabled) {
			lampEnabled = false;
			lampState.enabled = true;
			lampState.weight = 1.0f;
			lampState.normalizedTime = 1;
			lampState.normalizedSpeed = -4;
		}
		// Putting the lamp out makes the d20 available and returns the primary light to the canopy
		// light.
		GasStationD20.main.Available = true;
		
		LineLightGlobal.main.primaryLight = canopyLight;
	}
	
}
