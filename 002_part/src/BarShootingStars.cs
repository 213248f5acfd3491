/*
 * Spawns starCount copies of the prefab at the root's origin. Each copy gets a random orientation
 * and its own BarShootingStar, so each one spins about a different axis.
 */
using UnityEngine;

public class BarShootingStars : MonoBehaviour {
	
	public GameObject starPrefab;
	public Transform root;
	public int starCount;
	
	public void Start() {
		GameObject spawn;
		for (int i = 0; i < starCount; i++) {
			spawn = Instantiate(starPrefab) as GameObject;
			spawn.transform.parent = root.transform;
			spawn.transform.localScale = Vector3.one;
			spawn.transform.localPosition = Vector3.zero;
			spawn.transform.localEulerAngles = new Vector3(Random.value*360.0f, Random.value*360.0f, Random.value*360.0f);
			spawn.AddComponent<BarShootingStar>();
		}
	}
}
