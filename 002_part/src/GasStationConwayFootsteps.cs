using UnityEngine;

/// <summary>
/// Adds a reverb filter that runs only in the basement, and only until the circuit breaker is
/// reset. If the object has no AudioReverbFilter, none of these listeners is registered.
/// </summary>
public class GasStationConwayFootsteps : CharacterFootsteps {
	
	private AudioReverbFilter reverbComponent;

	public override void Start() {
		base.Start();
		
		reverbComponent = GetComponent<AudioReverbFilter>();
		if (reverbComponent) {
			reverbComponent.enabled = false;
			
			EventManager.AddEventListener("enter-gas-station-basement", delegate() {
				// After the reset, entering the basement leaves the reverb off.
				if (!GameStateManager.main.CheckCondition("reset-circuit-breaker")) {
					reverbComponent.enabled = true;
				}
			});
			EventManager.AddEventListener("exit-gas-station-basement", delegate() {
				reverbComponent.enabled = false;
			});
			EventManager.AddEventListener("reset-circuit-breaker", delegate() {
				reverbComponent.enabled = false;
			});
		}
	}

}
