using UnityEngine;

/// <summary>
/// Conway's limp: while limpEnabled, a limping idle and walk (the Animation states whose names end
/// in LimpIdle and LimpWalk, else ConwayLimpIdle and ConwayLimpWalk) play over the platform movement's idle, walk and run, and Conway can
/// only walk, never run. The limp comes on by itself when the act's conway-limp variable is true.
/// The two states follow the platform's blend every frame, also while the limp is off, so scripts
/// that pair their own poses with them (Shannon's help, the umbrella) can always read their weight
/// and time.
/// </summary>
public class ConwayLimp : MonoBehaviour
{
	public bool limpEnabled;

	[HideInInspector]
	public AnimationState idleState;
	[HideInInspector]
	public AnimationState walkState;

	protected CharacterPlatformMovement platform;
	protected bool limpApplied;

	public void Start()
	{
		platform = GetComponent<CharacterPlatformMovement>();

		// Only where the act defines conway-limp; elsewhere the inspector's limpEnabled stands.
		GameStateManager game = GameStateManager.main;
		if (game != null && game.gameVariables != null && game.currentActData != null
			&& game.gameVariables.ContainsKey(game.QualifyGameVarName("conway-limp"))
			&& game.CheckCondition("conway-limp"))
		{
			limpEnabled = true;
		}

		if (animation == null)
		{
			Debug.Log("ConwayLimp: " + name + " has no Animation to limp with");
			return;
		}

		foreach (AnimationState state in animation)
		{
			if (state.name.EndsWith("LimpIdle"))
			{
				idleState = state;
			}
			if (state.name.EndsWith("LimpWalk"))
			{
				walkState = state;
			}
		}
		// Named like Conway's other states (ConwayIdle, ConwayWalk) when no state has the suffix.
		if (idleState == null)
		{
			idleState = animation["ConwayLimpIdle"];
		}
		if (walkState == null)
		{
			walkState = animation["ConwayLimpWalk"];
		}

		// Above the platform's idle (10) and the carried-TV overlays (1 and 11), so the limp covers
		// every walking pose; idle on the higher layer takes its share first, as in the platform.
		idleState.layer = 13;
		walkState.layer = 12;
		idleState.weight = 1.0f;
		walkState.weight = 0.0f;

		ApplyLimp();
	}

	public void LateUpdate()
	{
		if (idleState == null || walkState == null)
		{
			return;
		}

		ApplyLimp();

		// The platform has set its blend for this frame in Update: the limp idle takes the idle's
		// weight and the limp walk the rest, so together they cover the base poses.
		float idle = (platform != null && platform.idleState != null) ? platform.idleState.weight : 1.0f;
		idleState.weight = idle;
		walkState.weight = 1.0f - idle;

		if (platform != null)
		{
			idleState.speed = platform.idleAnimationSpeed;
			walkState.speed = platform.walkAnimationSpeed * platform.animationSpeedFactor;
		}
	}

	/// <summary>
	/// Turns the limp poses on or off; caps the speed at a walk, or lifts the cap, only when
	/// limpEnabled changes.
	/// </summary>
	protected void ApplyLimp()
	{
		idleState.enabled = limpEnabled;
		walkState.enabled = limpEnabled;

		if (limpApplied == limpEnabled)
		{
			return;
		}
		limpApplied = limpEnabled;

		if (platform != null)
		{
			// A mobility factor of 0 holds the platform's top speed at its walking minSpeed.
			platform.mobilityFactor = limpEnabled ? 0.0f : 1.0f;
		}
	}
}
