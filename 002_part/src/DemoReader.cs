/*
 * Tilts the object up to one degree on x and y in a circle with a period of pi seconds, and moves
 * its shadow in a 0.1 circle in step.
 */
using UnityEngine;

public class DemoReader : MonoBehaviour
{
	public Transform shadow;
	
	public void Update ()
	{
		transform.localEulerAngles = new Vector3(
			Mathf.Sin(Time.time * 2),
			Mathf.Cos(Time.time * 2),
			0
		);
		
		shadow.localPosition = new Vector3(
			Mathf.Cos(Time.time * 2),
			-Mathf.Sin(Time.time * 2),
			0
		) * 0.1f;
	}
}
