/*
 * Copies the underground mesh's material and visibility onto a child engine mesh. It also drives
 * the engine-run animation from GasStation.power.
 */
using UnityEngine;

public class GasStationEngine : MonoBehaviour {
	
	protected GasStation gasstation;
	protected Transform underground;
	protected Transform undergroundEngine;
	protected AnimationState engineState;

	public GasStationEngine() {
	}
	
	public virtual void Start() {
		gasstation = transform.Find("/GasStation").GetComponent<GasStation>();
		
		underground = transform.Find("/GasStation/Underground");
		
		undergroundEngine = transform.Find("UndergroundEngine");
		undergroundEngine.renderer.material = underground.renderer.material;
		
		engineState = animation["GasStationEngineRun"];
	}
	
	public virtual void LateUpdate() {
		undergroundEngine.renderer.enabled = underground.renderer.enabled;
		
		// The state is disabled whenever power is 0 or below.
		engineState.enabled = (gasstation.power > 0f ? true : false);
		// Power 0.25 gives weight 0.5; any power of 0.5 or more gives full weight.
		engineState.weight = Mathf.Clamp01(gasstation.power * 2f);
	}
	
}
