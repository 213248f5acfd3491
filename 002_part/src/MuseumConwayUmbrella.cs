/*
 * Uses the base umbrella blending but copies idle and walk weights and times from ConwayLimp
 * instead of the platform movement.
 */
using UnityEngine;

public class MuseumConwayUmbrella : MuseumCharacterUmbrella
{
	protected ConwayLimp limp;
	
	public override void Start()
	{
		base.Start();
		
		// Fetched after base.Start, and UpdateAnimation runs only from LateUpdate, so limp is set
		// before first use.
		limp = GetComponent<ConwayLimp>();
	}
	
	public override void UpdateAnimation()
	{
		idleState.weight = Mathf.Lerp(0.0f, limp.idleState.weight, umbrellaTime);
		walkState.weight = Mathf.Lerp(0.0f, 1.0f, umbrellaTime);
		
		idleState.normalizedTime = limp.idleState.normalizedTime;
		walkState.normalizedTime = limp.walkState.normalizedTime;
	}
}
