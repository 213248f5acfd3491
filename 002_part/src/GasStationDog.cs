/*
 * Component with an empty constructor and an empty Start; it adds no behaviour.
 */
using UnityEngine;

public class GasStationDog : MonoBehaviour {

	public GasStationDog() {
	}
	
	void Start() {
	}
	
}
