/*
 * Each frame this object eases toward a point pulled from the target toward the main camera, and
 * the sphere collider's center is eased by the reverse offset so the collider stays around the
 * target.
 */
using UnityEngine;

[RequireComponent(typeof(Actor))]
[RequireComponent(typeof(SphereCollider))]
public class HotmkInternActorFollower : MonoBehaviour
{
	public Transform target;
	private SphereCollider sphereCollider;
	private Vector3 initialColliderOffset;
	public float smoothingRate = 4f;
	public float towardsCameraOffset = 8f;

	void Start ()
	{
		sphereCollider = GetComponent<SphereCollider>();
		initialColliderOffset = sphereCollider.center;
	}
	
	void Update ()
	{
		Vector3 pos = target.position;

		// MoveTowards stops at the camera, so a camera nearer than towardsCameraOffset puts the
		// point on the camera itself.
		pos = Vector3.MoveTowards(pos, Camera.main.transform.position, towardsCameraOffset);

		transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * smoothingRate);
	
		// target.position - pos undoes the camera pull; an 8-unit pull gives an 8-unit shift back
		// toward the target, added to the collider's starting center.
		sphereCollider.center = Vector3.Lerp(sphereCollider.center, (target.position - pos) + initialColliderOffset, Time.deltaTime * smoothingRate);
	}
}
