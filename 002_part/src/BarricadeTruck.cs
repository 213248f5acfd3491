/*
 * Shakes the truck body along local z; a Linear sample of 0.75 gives (0.75*2-1)*0.008 = 0.004.
 */
using UnityEngine;

public class BarricadeTruck : MonoBehaviour {
	public Transform body;
	
	protected Noise1 noise1;
	
	public void Start () {
		noise1 = new Noise1(2);
		noise1.samples[0] = 0;
		noise1.samples[1] = 1;
	}
	
	public void LateUpdate () {
		float nz = (noise1.Linear(Time.time*8)*2-1)*0.008f;
		body.localPosition = new Vector3(0, 0, nz);
	}
}
