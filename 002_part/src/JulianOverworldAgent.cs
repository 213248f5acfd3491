/*
 * Each frame the collider radius is half of Julian's orbit radius, and this object is smoothed
 * over about a second toward a point between four units ahead of Julian and his target.
 */
using UnityEngine;

public class JulianOverworldAgent : MonoBehaviour
{
	public JulianOverworldBird julian;
	protected SphereCollider sphereCollider;
	protected Vector3 positionVelocity;

	public void Start()
	{
		sphereCollider = GetComponent<SphereCollider>();
	}

	public void Update ()
	{
		sphereCollider.radius = julian.orbitRadius / 2f;

		var infrontJulian = julian.transform.position + julian.transform.forward * 4f;
		// Vector3.Lerp clamps, so at orbitFactor 0.5 or more the point sits on the target; 0.25
		// puts it halfway.
		var idealPosition = Vector3.Lerp(infrontJulian, julian.target.position, julian.orbitFactor * 2f);

		transform.position = Vector3.SmoothDamp(transform.position, idealPosition, ref positionVelocity, 1f);
	}
}
