/*
 * Sways the lamp and table shadow on the same sine of 1.5 radians per second. It slides the floor
 * so it keeps its starting x/z offset from the lamp light, and turns the tree to face the camera
 * pivot's direction.
 */
using UnityEngine;

public class DemoNetart : MonoBehaviour
{
	public Transform lamp;
	public Transform floor;
	public Transform lampLight;
	
	public Transform tableShadow;
	
	public Transform tree;
	
	public Transform cameraPivot;
	
	protected Noise1 flicker;
	protected Vector3 lampOffset;
	
	public void Start ()
	{
		flicker = new Noise1(2);
		flicker.samples[0] = 0;
		flicker.samples[1] = 1;
		
		lampOffset = lampLight.position - floor.position;
	}
	
	public void Update ()
	{
		lamp.localEulerAngles = new Vector3(0, Mathf.Sin(Time.time * 1.5f) * 3.0f, 0);
		
		tableShadow.localPosition = new Vector3(Mathf.Sin(Time.time * 1.5f) * 0.3f, 0, 0);
		
		// y is zeroed after subtracting because lampOffset also holds the light's height above the
		// floor.
		Vector3 wantedFloorPos = new Vector3(lampLight.position.x, 0, lampLight.position.z) - lampOffset;
		wantedFloorPos.y = 0;
		floor.position = wantedFloorPos;
		
		tree.forward = cameraPivot.forward;
	}
}
