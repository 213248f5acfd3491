using System.Collections;
using UnityEngine;

public class GasStationIntroduction : MonoBehaviour {
	
	public TextAsset introductionText;

	public GasStationIntroduction() {
	}
	
	/// <summary>
	/// Waits one frame, then fires "gas-station-start", so listeners added in other Start methods
	/// on that same frame are already registered.
	/// </summary>
	void Start() {
		StartCoroutine(GasStationStart());
	}
	
	IEnumerator GasStationStart() {
		
		yield return null;
		
		EventManager.TriggerEvent("gas-station-start");
		
	}
	
}
