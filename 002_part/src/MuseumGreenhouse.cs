/*
 * Turns billboard transforms every frame to match the main camera's heading, and by dwelling phase
 * name gives the leading billboards a wet material or hides them.
 */
using UnityEngine;

public class MuseumGreenhouse : MonoBehaviour {
	public Transform[] billboards;
	public Material wetMaterial;
	
	[HideInInspector]
	public bool updateBillboards;
	
	public void OnBecameVisible() {
		updateBillboards = true;
	}
	
	public void OnBecameInvisible() {
		updateBillboards = false;
	}
	
	public void Update() {
		foreach(Transform billboard in billboards) {
			Vector3 v = billboard.localEulerAngles;
			// Sets z to the camera's yaw plus 180, e.g. a yaw of 30 gives 210.
			v.z = Camera.main.transform.localEulerAngles.y + 180;
			billboard.localEulerAngles = v;
		}
	}
	
	public void OnDwellingPhase(string name) {
		// The phases act on growing leading slices of billboards: 3, 9 or 12 get wetMaterial,
		// HalfTrees hides 6 and NoTrees hides 12, so these names need at least 12 entries.
		if(name == "WithoutFront") {
			for(int i = 0; i < 3; i++)
				billboards[i].renderer.sharedMaterial = wetMaterial;
		} else if(name == "WithoutFrontAndMiddle") {
			for(int i = 0; i < 9; i++)
				billboards[i].renderer.sharedMaterial = wetMaterial;
		} else if(name == "TreesOnly") {
			for(int i = 0; i < 12; i++)
				billboards[i].renderer.sharedMaterial = wetMaterial;
		}
		
		if(name == "HalfTrees") {
			for(int i = 0; i < 6; i++)
				billboards[i].gameObject.SetActive(false);
		}
		
		if(name == "NoTrees") {
			for(int i = 0; i < 12; i++)
				billboards[i].gameObject.SetActive(false);
		}
	}
}
