/*
 * Seats and stands a character using three animation states found by name suffix. SitDown walks to
 * sitTransform, then disables the agent and blends in the sit-down clip. OnSeated switches to the
 * sit loop. StandUp plays the stand-up clip, and OnStanding fades it out and restores the agent
 * 0.3 s later. With lockMarker set, Marker stays locked from SitDown until then.
 */
using UnityEngine;

public class BarCharacter : MonoBehaviour
{
	public AnimationState sitDown;
	public AnimationState sitLoop;
	public AnimationState standUp;

	public Transform sitTransform;

	public bool lockMarker;

	protected CharacterManager manager;

	public void Start()
	{
		// A state whose name matches no suffix keeps its inspector value, and the layer lines
		// below need all three states to be set.
		foreach (AnimationState state in animation)
		{
			if (state.name.EndsWith("SitDown"))
			{
				sitDown = state;
			}
			if (state.name.EndsWith("SitLoop"))
			{
				sitLoop = state;
			}
			if (state.name.EndsWith("StandUp"))
			{
				standUp = state;
			}
		}

		sitDown.layer = 50;
		standUp.layer = 50;
		// The loop sits one layer above the sit and stand clips.
		sitLoop.layer = 51;

		manager = GetComponent<CharacterManager>();
	}

	public void SitDown()
	{
		if (lockMarker)
		{
			Marker.main.Lock();
		}

		manager.MoveTo(sitTransform, delegate()
		{
			manager.agent.enabled = false;

			sitDown.weight = 0;
			sitDown.normalizedTime = 0;
			sitDown.enabled = true;
			animation.Blend(sitDown.name, 1);
		});
	}

	public void StandUp()
	{
		sitDown.weight = 0;
		sitDown.enabled = false;

		standUp.weight = 1;
		standUp.normalizedTime = 0;
		standUp.enabled = true;

		// Fades the loop out while stand-up plays at full weight.
		animation.Blend(sitLoop.name, 0);
	}

	public void OnSeated()
	{
		sitLoop.weight = 0;
		sitLoop.enabled = true;

		animation.Blend(sitLoop.name, 1);
	}

	public void OnStanding()
	{
		animation.Blend(standUp.name, 0);

		StartCoroutine(TimeUtils.Delay(delegate()
		{
			standUp.enabled = false;
			manager.agent.enabled = true;

			if (lockMarker)
			{
				Marker.main.Unlock();
			}
		}, 0.3f));
	}
}
