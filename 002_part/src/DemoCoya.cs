/*
 * Drives the shared DemoFader opacity toward 1 on cyoa-darken and 0 on cyoa-lighten, and copies
 * its material's _Albedo into coyaLight.
 */
using UnityEngine;

public class DemoCoya : MonoBehaviour
{

	public Light coyaLight;
	
	[HideInInspector]
	protected float targetOpacity;
	
	public void Start ()
	{
		EventManager.AddEventListener("cyoa-darken", delegate { targetOpacity = 1; }, false);
		EventManager.AddEventListener("cyoa-lighten", delegate { targetOpacity = 0; }, false);
	}
	
	public void LateUpdate ()
	{
		coyaLight.intensity = renderer.material.GetFloat("_Albedo");
		
		// Darkening moves 0.02 per second, 50 seconds from 0 to 1. Lightening moves 0.2, so it
		// takes 5 seconds.
		DemoFader.opacity = Mathf.MoveTowards(
			DemoFader.opacity,
			targetOpacity,
			Time.deltaTime * (targetOpacity > 0 ? 0.02f : 0.2f)
		);
		
		DialogBox.overlayAlbedo = (1 - DemoFader.opacity);
	}
}
