/*
 * Shows or hides a target object as the main camera enters and leaves this trigger: Hide mode
 * starts hidden and shows the target while the camera is inside, and any other mode hides it
 * inside and shows it outside.
 */
using UnityEngine;

public class ElkhornMineCull : MonoBehaviour {

	#region public members

	public GameObject target;
	public ElkhornMineCullMode mode;
	
	#endregion

	#region public methods
	
	public void Start()
	{
		if(mode == ElkhornMineCullMode.Hide)
		{
			target.SetActive(false);
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		if(other.tag == "MainCamera")
		{
			bool active = mode == ElkhornMineCullMode.Hide ? true : false;
			target.SetActive(active);
		}
	}

	public void OnTriggerExit(Collider other)
	{
		if(other.tag == "MainCamera")
		{
			bool active = mode == ElkhornMineCullMode.Hide ? true : false;
			target.SetActive(!active);
		}
	}

	#endregion

}
