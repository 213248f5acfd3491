/*
 * Makes a hermit crab wander inside an x/z box. The Move coroutine alternates walking at maxSpeed
 * for 0.5 to 2 seconds with resting for 1 to 5 seconds, and half the time picks a new heading.
 * Update eases speed toward that target, moves and turns the crab, and drives the leg, base and
 * shell motion from a phase that grows with speed. Clip then holds the crab inside the box.
 */
using UnityEngine;
using System.Collections;

public class BureauCrab : MonoBehaviour 
{
	public Transform crabBase;
	public Transform crabLegs;
	public Transform crabShell;
	public float maxSpeed;
	public Vector2 zRange;
	public Vector2 xRange;

	protected float time;
	protected float speed;
	protected float targetSpeed;
	protected Vector3 direction;

	public void Start()
	{
		// Until Move first picks a heading, direction is zero, so the crab stays at this spawn
		// spot.
		transform.position = new Vector3(Random.Range(xRange.x, xRange.y), 0.0f, Random.Range(zRange.x, zRange.y));
		transform.localEulerAngles = new Vector3(0.0f, Random.Range(0, 360), 0.0f);

		Clip();
	}	

	public void OnEnable()
	{
		// Move ends when the component is disabled, so OnEnable starts it again on each enable.
		StartCoroutine(Move());
	}	

	public void Update()
	{
		time += Time.deltaTime * speed;

		// Each unit of phase spins the legs twice and rocks the base ±5° twice, and the shell
		// tilts between 0 and -10° once.
		crabLegs.localEulerAngles = new Vector3(0, 0, time * 360 * 2);
		crabBase.localEulerAngles = new Vector3(Mathf.Sin(time * Mathf.PI * 4) * 5, 0, 0);
		crabShell.localEulerAngles = new Vector3((Mathf.Sin(time * Mathf.PI * 2) * 0.5f + 0.5f) * -10, (Mathf.Cos(time * Mathf.PI * 2) * 0.5f + 0.5f) * -10, 0);

		// The step uses the speed from before this frame's easing; speed then changes by at most 5
		// per second.
		float offset = Time.deltaTime * speed;
		speed = Mathf.MoveTowards(speed, targetSpeed, Time.deltaTime * 5);

		transform.position += direction * offset;
		transform.forward = Vector3.MoveTowards(transform.forward, direction, Time.deltaTime * 10 * maxSpeed);

		Clip();
	}	

	/// <summary>
	/// Bounds keep the crab inside: zRange.x is the minimum z and zRange.y the maximum, while
	/// xRange.x is the maximum x and xRange.y the minimum. Touching any edge stops the walk and
	/// reverses the heading.
	/// </summary>
	public void Clip()
	{
		bool clipped = false;
		Vector3 position = transform.position;

		if(position.z < zRange.x)
		{
			position.z = zRange.x;
			clipped = true;
		}

		if(position.z > zRange.y)
		{
			position.z = zRange.y;
			clipped = true;
		}		

		if(position.x > xRange.x)
		{
			position.x = xRange.x;
			clipped = true;
		}

		if(position.x < xRange.y)
		{
			position.x = xRange.y;
			clipped = true;
		}

		if(clipped)
		{
			targetSpeed = 0;
			direction = -direction;
		}

		transform.position = position;
	}	

	public IEnumerator Move()
	{
		while(true)
		{
			if(!enabled)
			{
				break;
			}

			if(Random.value > 0.5f)
			{
				direction = Quaternion.Euler(0, Random.value * 360, 0) * Vector3.forward;
			}

			targetSpeed = maxSpeed;
			yield return new WaitForSeconds(Mathf.Lerp(0.5f, 2, Random.value));

			targetSpeed = 0;
			yield return new WaitForSeconds(Mathf.Lerp(1, 5, Random.value));
		}
	}	
}
