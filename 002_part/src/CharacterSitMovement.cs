using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Walks the character to a seat and sits it down, or stands it up again, calling back when done
/// (DistilleryPew seats its passengers this way). Like BarCharacter, the sit, loop and stand poses
/// are the Animation states whose names end in SitDown, SitLoop and StandUp; a character without
/// them still settles onto the seat, only without a pose.
/// </summary>
public class CharacterSitMovement : MonoBehaviour
{
	// Time to slide from where the walk ended onto the seat, when there is no sit clip to time it.
	protected float settleDuration = 0.5f;

	protected CharacterManager manager;
	protected AnimationState sitDown;
	protected AnimationState sitLoop;
	protected AnimationState standUp;
	protected bool setup;
	// Raised by every SitDown and StandUp, so an older sequence still running gives up.
	protected int sequence;

	public void Start()
	{
		Setup();
	}

	protected void Setup()
	{
		if (setup)
		{
			return;
		}
		setup = true;

		manager = GetComponent<CharacterManager>();

		if (animation != null)
		{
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
		}

		// The same layering as BarCharacter: the loop on 51 covers the sit and stand clips on 50.
		if (sitDown != null) sitDown.layer = 50;
		if (standUp != null) standUp.layer = 50;
		if (sitLoop != null) sitLoop.layer = 51;
	}

	/// <summary>
	/// Walks to the seat, sits down on it and then calls seatedCallback.
	/// </summary>
	public void SitDown(Transform seat, Action seatedCallback)
	{
		Setup();
		int current = ++sequence;

		if (manager != null)
		{
			manager.MoveTo(seat, () => {
				if (current == sequence)
				{
					StartCoroutine(Sit(seat, seatedCallback, current));
				}
			});
		}
		else
		{
			StartCoroutine(Sit(seat, seatedCallback, current));
		}
	}

	/// <summary>
	/// Stands up from the seat and then calls standingCallback, with the agent walking again.
	/// </summary>
	public void StandUp(Action standingCallback)
	{
		Setup();
		StartCoroutine(Stand(standingCallback, ++sequence));
	}

	protected IEnumerator Sit(Transform seat, Action seatedCallback, int current)
	{
		// The agent is off from here, so the pose and whatever carries the seat own the position.
		if (manager != null && manager.agent != null)
		{
			manager.agent.enabled = false;
		}

		float duration = settleDuration;
		if (sitDown != null)
		{
			sitDown.weight = 0.0f;
			sitDown.normalizedTime = 0.0f;
			sitDown.enabled = true;
			animation.Blend(sitDown.name, 1.0f, 0.25f);
			duration = Mathf.Max(sitDown.length, settleDuration);
		}

		Vector3 startPosition = transform.position;
		Quaternion startRotation = transform.rotation;
		float time = 0.0f;
		while (time < duration)
		{
			time = Mathf.MoveTowards(time, duration, Time.deltaTime);
			// The body slides onto the seat during the first part of the clip.
			float settle = Mathf.Clamp01(time / settleDuration);
			transform.position = Vector3.Lerp(startPosition, seat.position, settle);
			transform.rotation = Quaternion.Slerp(startRotation, seat.rotation, settle);
			yield return null;
			if (current != sequence)
			{
				yield break;
			}
		}

		transform.position = seat.position;
		transform.rotation = seat.rotation;

		if (sitLoop != null)
		{
			sitLoop.weight = 0.0f;
			sitLoop.enabled = true;
			animation.Blend(sitLoop.name, 1.0f, 0.25f);
		}
		if (sitDown != null)
		{
			animation.Blend(sitDown.name, 0.0f, 0.25f);
		}

		if (seatedCallback != null)
		{
			seatedCallback();
		}
	}

	protected IEnumerator Stand(Action standingCallback, int current)
	{
		float duration = settleDuration;
		if (sitDown != null)
		{
			sitDown.weight = 0.0f;
			sitDown.enabled = false;
		}
		if (standUp != null)
		{
			standUp.weight = 1.0f;
			standUp.normalizedTime = 0.0f;
			standUp.enabled = true;
			duration = Mathf.Max(standUp.length, settleDuration);
		}
		if (sitLoop != null)
		{
			animation.Blend(sitLoop.name, 0.0f, 0.25f);
		}

		float time = 0.0f;
		while (time < duration)
		{
			time = Mathf.MoveTowards(time, duration, Time.deltaTime);
			yield return null;
			if (current != sequence)
			{
				yield break;
			}
		}

		if (standUp != null)
		{
			animation.Blend(standUp.name, 0.0f, 0.25f);
		}
		if (sitLoop != null)
		{
			sitLoop.enabled = false;
		}

		// The agent walks again before the callback, so the callback may send the character off.
		if (manager != null && manager.agent != null)
		{
			manager.agent.enabled = true;
		}

		if (standingCallback != null)
		{
			standingCallback();
		}
	}
}
