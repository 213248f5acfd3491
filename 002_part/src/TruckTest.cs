/*
 * Simulates a body riding on four tires. Each FixedUpdate springs four private heights toward the
 * tire transforms' y values. Update then places this object at the average of the sprung points
 * and tilts it to their surface normal.
 */
using UnityEngine;

public class TruckTest : MonoBehaviour
{
	public float spring;
	public float damping;
	public float timescale;

	public Transform tireFrontLeft;
	public Transform tireFrontRight;
	public Transform tireBackLeft;
	public Transform tireBackRight;

	/// <summary>
	/// These are the sprung heights; the x and z values are always read live from the tires.
	/// </summary>
	protected float fly;
	protected float fry;
	protected float bly;
	protected float bry;

	protected float flv;
	protected float frv;
	protected float blv;
	protected float brv;

	public Vector3 GetNormal()
	{
		Vector3 fL = tireFrontLeft.position;
		Vector3 fR = tireFrontRight.position;
		Vector3 bL = tireBackLeft.position;
		Vector3 bR = tireBackRight.position;

		fL.y = fly;
		fR.y = fry;
		bL.y = bly;
		bR.y = bry;

		// Each pair of edges spans one half of the quad. The two cross products are averaged
		// before normalizing, so a longer-edged half weighs more.
		Vector3 lNormal = Vector3.Cross(fR - fL, fL - bL);
		Vector3 rNormal = Vector3.Cross(bL - bR, bR - fR);

		return Vector3.Lerp(lNormal, rNormal, 0.5f).normalized;
	}

	public Vector3 GetOrigin()
	{
		Vector3 fL = tireFrontLeft.position;
		Vector3 fR = tireFrontRight.position;
		Vector3 bL = tireBackLeft.position;
		Vector3 bR = tireBackRight.position;

		fL.y = fly;
		fR.y = fry;
		bL.y = bly;
		bR.y = bry;

		// The midpoint of the front pair and of the back pair, then their midpoint, which is the
		// mean of all four points.
		Vector3 lOrigin = fL + (fR - fL) * 0.5f;
		Vector3 rOrigin = bL + (bR - bL) * 0.5f;

		return Vector3.Lerp(lOrigin, rOrigin, 0.5f);
	}

	public void FixedUpdate()
	{
		Vector3 fL = tireFrontLeft.position;
		Vector3 fR = tireFrontRight.position;
		Vector3 bL = tireBackLeft.position;
		Vector3 bR = tireBackRight.position;

		// Same spring form as HookeConstraint. Example with spring 0.5, damping 1, timescale 1, a
		// sprung height 0.2 above the tire and no velocity: v = -0.1, so the height drops by 0.1.
		flv = (flv + -spring * (fly - fL.y) * timescale) * (1.0f - (1.0f - damping) * timescale);
		frv = (frv + -spring * (fry - fR.y) * timescale) * (1.0f - (1.0f - damping) * timescale);
		blv = (blv + -spring * (bly - bL.y) * timescale) * (1.0f - (1.0f - damping) * timescale);
		brv = (brv + -spring * (bry - bR.y) * timescale) * (1.0f - (1.0f - damping) * timescale);

		fly += flv * timescale;
		fry += frv * timescale;
		bly += blv * timescale;
		bry += brv * timescale;
	}

	public void Update()
	{
		// Forward is fixed to world Z, so only the tilt follows the normal and the heading never
		// turns.
		transform.rotation = Quaternion.LookRotation(Vector3.forward, GetNormal());
		transform.position = GetOrigin();
	}
}
