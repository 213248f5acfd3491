using UnityEngine;

/// <summary>
/// In Hide mode, target is hidden at start and shown only while the camera is inside the trigger.
/// Otherwise this is reversed. Only colliders tagged MainCamera count.
/// </summary>
public class MuseumCull : MonoBehaviour
{
	public GameObject target;
	public MuseumCullMode mode;
	
	public void Start()
	{
		if(mode == MuseumCullMode.Hide) {
			target.SetActive(false);
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if(other.tag == "MainCamera") {
			bool a = (mode == MuseumCullMode.Hide) ? true : false;
			target.SetActive(a);
		}
	}
	
	public void OnTriggerExit(Collider other)
	{
		if(other.tag == "MainCamera") {
			bool a = (mode == MuseumCullMode.Hide) ? true : false;
			target.SetActive(!a);
		}
	}
}
