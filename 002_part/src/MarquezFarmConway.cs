/*
 * Keeps a set of TV-carrying animation overlays in step with Conway's base idle, walk and run
 * clips, and clears carryTv whenever limping is on. Start caches the six AnimationStates and parks
 * the TV states at speed 0. LateUpdate then copies weight and normalizedTime from each base state
 * to its TV twin. Other scripts reach the instance through the static main.
 */
using UnityEngine;

public class MarquezFarmConway : MonoBehaviour
{
	public static MarquezFarmConway main;
	public Transform tv;
	public Transform tvLines;
	public Light interiorLight;
	public Light lampLight;
	[HideInInspector] public NavMeshAgent agent;
	protected ConwayLimp limp;
	protected AnimationState idleState;
	protected AnimationState walkState;
	protected AnimationState runState;
	protected AnimationState idleTvState;
	protected AnimationState walkTvState;
	protected AnimationState runTvState;
	public bool carryTv = true;
	
	public void Awake ()
	{
		// Only the first instance to wake becomes main; later instances are left unregistered.
		if (!main) main = this;
	}
	
	public void Start ()
	{
		agent = GetComponent<NavMeshAgent>();
		limp = GetComponent<ConwayLimp>();
		idleState = animation["ConwayIdle"];
		walkState = animation["ConwayWalk"];
		runState = animation["ConwayRun"];
		idleTvState = animation["MarquezFarmConwayIdleTv"];
		walkTvState = animation["MarquezFarmConwayWalkTv"];
		runTvState = animation["MarquezFarmConwayRunTv"];
		idleTvState.layer = 11;
		walkTvState.layer = 1;
		runTvState.layer = 1;
		// At speed 0 the TV states never advance on their own clock, so their time comes only from
		// what LateUpdate copies.
		idleTvState.speed = 0f;
		walkTvState.speed = 0f;
		runTvState.speed = 0f;
		idleTvState.weight = 1f;
		walkTvState.weight = 1f;
		runTvState.weight = 1f;
		idleTvState.enabled = true;
		walkTvState.enabled = true;
		runTvState.enabled = true;
		CharacterFootsteps footsteps = GetComponent<CharacterFootsteps>();
		// Index 1 of footstepCollections must exist; the house exit action restores this same
		// index.
		footsteps.currentFootstepCollection = footsteps.footstepCollections[1];
	}
	
	public void LateUpdate ()
	{
		// While limpEnabled holds, carryTv is cleared every frame, so setting it true elsewhere
		// has no effect until limping stops.
		if (limp.limpEnabled) carryTv = false;
		tv.renderer.enabled = carryTv;
		tvLines.renderer.enabled = carryTv;
		idleTvState.enabled = carryTv;
		walkTvState.enabled = carryTv;
		runTvState.enabled = carryTv;
		// For example, walk at weight 0.6 and time 0.3 gives the walk TV state the same 0.6 and
		// 0.3, so the overlay sits exactly on its base clip.
		idleTvState.weight = idleState.weight;
		walkTvState.weight = walkState.weight;
		runTvState.weight = runState.weight;
		idleTvState.normalizedTime = idleState.normalizedTime;
		walkTvState.normalizedTime = walkState.normalizedTime;
		runTvState.normalizedTime = runState.normalizedTime;
	}
	
	public void SetLampLight ()
	{
	}
	
	public void SetInteriorLight ()
	{
	}
}
