/*
 * Spins the object 100 degrees per second about its own up axis.
 */
using UnityEngine;

public class SpringTest : MonoBehaviour
{
	public void Update()
	{
		transform.Rotate(Vector3.up * Time.deltaTime * 100.0f);
	}
}
