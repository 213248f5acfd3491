/*
 * Suppresses the Actor whenever MainCameraCollider is outside its trigger. FixedUpdate clears the
 * flag each physics step and OnTriggerStay sets it again.
 */
using UnityEngine;

public class DemoActor : MonoBehaviour
{
	protected bool haveCamera = false;
	protected Actor actor;
	
	public void Awake ()
	{
		actor = GetComponent<Actor>();
	}
	
	public void FixedUpdate ()
	{
		haveCamera = false;
	}
	
	public void Update ()
	{
		actor.suppress = ! haveCamera;
	}
	
	public void OnTriggerStay (Collider other)
	{
		if (other.gameObject.name == "MainCameraCollider")
			haveCamera = true;
	}
}
