using UnityEngine;

// Rotate toward a target
public class DemoCharacterPivot : MonoBehaviour
{
	public Transform target;
	
	public void LateUpdate ()
	{
		// Runs in LateUpdate so it faces where the target is after this frame's movement.
		transform.LookAt(target.position);
	}
}
