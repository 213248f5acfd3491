/*
 * Passes the arm contact's world position to this renderer's material as "_ArmContact" with w set
 * to 1. LateUpdate runs after every Update of the frame, so the value includes this frame's
 * movement.
 */
using UnityEngine;

public class ElkhornMinePowerLine : MonoBehaviour
{

	#region public members
	
	public Transform armContact;
	
	#endregion
	
	#region public methods
	
	public void LateUpdate()
	{
		Vector4 v = new Vector4(armContact.position.x,armContact.position.y,armContact.position.z,1.0f);
		renderer.material.SetVector("_ArmContact", v);
	}
	
	#endregion
}
