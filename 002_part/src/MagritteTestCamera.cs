/*
 * Sways local x between -1 and 1, once every 2π seconds.
 */
using UnityEngine;

public class MagritteTestCamera : MonoBehaviour
{
	public void Update()
	{
		Vector3 position = transform.localPosition;
		position.x = Mathf.Sin(Time.time);
		transform.localPosition = position;
	}
}
