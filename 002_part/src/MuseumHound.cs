/*
 * While its check is on, restores the stored movement speeds when the body's bounds touch the main
 * camera frustum, and forces both speeds to 5 when they do not.
 */
using UnityEngine;

public class MuseumHound : MonoBehaviour {
	public Renderer body;
	
	protected CharacterPlatformMovement platform;
	protected float minSpeed;
	protected float maxSpeed;
	
	private bool doVisibilityCheck = true;
	
	public void Start() {
		platform = GetComponent<CharacterPlatformMovement>();
		// The original speeds are read once here, before Update can overwrite them.
		minSpeed = platform.minSpeed;
		maxSpeed = platform.maxSpeed;
		
		EventManager.AddEventListener("julian-pickup", delegate {
			// After "julian-pickup" the check stops, and the speeds keep whichever values were
			// last set.
			doVisibilityCheck = false;
		});
	}
	
	public void Update() {
		if (!doVisibilityCheck)
		{
			return;
		}
		
		Plane[] viewPlanes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
		
		bool isVisible = GeometryUtility.TestPlanesAABB(viewPlanes, body.bounds);
		
		if(isVisible) {
			platform.maxSpeed = maxSpeed;
			platform.minSpeed = minSpeed;
		} else {
			platform.maxSpeed = 5f;
			platform.minSpeed = 5f;
		}
	}
}
