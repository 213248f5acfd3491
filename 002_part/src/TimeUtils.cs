using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Coroutines that run an action later. Each is handed to StartCoroutine (or yielded from another
/// coroutine), so the wait follows the caller's MonoBehaviour: if it is destroyed or disabled first,
/// the action never runs.
/// </summary>
public static class TimeUtils
{
	/// <summary>
	/// Waits the given seconds of scaled game time, then runs the action once.
	/// </summary>
	public static IEnumerator Delay(Action action, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}

	/// <summary>
	/// Waits the given number of frames, then runs the action once. Zero or fewer frames runs it on
	/// the first resumption, like one frame.
	/// </summary>
	public static IEnumerator DelayFrames(Action action, int frames)
	{
		int waited = 0;
		do {
			yield return null;
			waited++;
		} while (waited < frames);
		action();
	}

	/// <summary>
	/// Runs the action in the next frame, after that frame's Updates.
	/// </summary>
	public static IEnumerator DelayOneFrame(Action action)
	{
		return DelayFrames(action, 1);
	}
}
