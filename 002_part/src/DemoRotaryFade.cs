/*
 * Takes the horizontal angle between target's forward and the direction from target to this
 * object. It hides art beyond activeThreshold degrees and fades fadeProperty from 1 at zero to 0
 * at fadeThreshold.
 */
using UnityEngine;
using System;

// Proximity mapped material property lerp
public class DemoRotaryFade : MonoBehaviour
{
	public GameObject art;
	public Transform target;
	public string fadeProperty;
	public float fadeThreshold;
	public float activeThreshold;
	
	public void Update ()
	{
		Vector3 to = transform.position - target.position;
		to.y = 0;
		to.Normalize();
		
		Vector3 fwd = target.forward;
		fwd.y = 0;
		fwd.Normalize();
		
		float angle = Vector3.Angle(to, fwd);
		
		if (angle > activeThreshold && art.activeInHierarchy)
			art.SetActive(false);
		else if (angle <= activeThreshold && ! art.activeInHierarchy)
			art.SetActive(true);
		
		// Lerp clamps its factor. With fadeThreshold 30, an angle of 15 gives 0.5 and anything
		// past 30 gives 0.
		art.renderer.material.SetFloat(
			fadeProperty,
			Mathf.Lerp(
				1,
				0,
				angle / fadeThreshold
			)
		);
	}
}
