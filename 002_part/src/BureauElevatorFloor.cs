/*
 * Holds one elevator floor's scene references, its door-open state and its number. It also slides
 * the floor's two doors. UpdateDoor maps a 0-to-1 progress value to eased offsets: the left door
 * moves toward +x and the right toward -x by the same amount. OpenDoor and CloseDoor run that
 * progress over about one second. Only after the last step do they set isDoorOpen and call the
 * optional callback.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class BureauElevatorFloor 
{
	/// <summary>
	/// Ground has no initializer, so it is 0; Top and Five are both 5.
	/// </summary>
	public static int Ground;
	public static int Top = 5;
	public static int One = 1;
	public static int Two = 2;
	public static int Three = 3;
	public static int Four = 4;
	public static int Five = 5;

	public Vector3 Position
	{
		get
		{
			// A floor's position and elevation are taken from the left door's parent.
			return leftDoor.parent.position;
		}
	}
	public float Elevation
	{
		get
		{
			return leftDoor.parent.position.y;
		}
	}

	public Transform leftDoor;
	public Transform rightDoor;
	public Transform upButton;
	public Transform downButton;
	public Transform navTarget;

	[HideInInspector] public int number;
	[HideInInspector] public bool isDoorOpen;

	public void UpdateDoor(float time)
	{
		float offset;
		Vector3 position = Vector3.zero;

		// Left

		offset = Lerp.EaseInOut(0.0f, 1.0f, time, 0.0f, 1.0f);
		position.x = offset;
		leftDoor.localPosition = position;

		// Right

		position.x = -offset;
		rightDoor.localPosition = position;
	}	

	public IEnumerator OpenDoor(Action fn = null)
	{
		float time = 0;

		// The loop stops on the first frame where time reaches 1, so the last value passed can be
		// slightly above 1.
		while(time < 1.0f)
		{
			time += Time.deltaTime;
			UpdateDoor(time);
			yield return null;
		}

		isDoorOpen = true;

		if(fn != null)
		{
			fn();
		}
	}	

	public IEnumerator CloseDoor(Action fn = null)
	{
		float time = 0;

		while(time < 1.0f)
		{
			time += Time.deltaTime;
			UpdateDoor(1.0f - time);
			yield return null;
		}

		isDoorOpen = false;

		if(fn != null)
		{
			fn();
		}
	}	
}
