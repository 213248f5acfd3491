/*
 * Single line-segment particle, stepped by Update with simple Euler integration. It fades from its
 * start color to endColor over its lifespan and turns inactive when that runs out.
 */
using UnityEngine;

public class LineParticle
{
	public Vector3 position;
	public Vector3 velocity;
	public Vector3 acceleration;
	public float length;
	public Color particleColor;
	public Vector3 startPoint;
	public Vector3 endPoint;

	private float lifeSpan;      // Remaining life in seconds.
	private float initialLifeSpan;
	private Color startColor;
	private Color endColor;

	public bool active = true;

	public LineParticle(Vector3 position, Vector3 velocity, Vector3 acceleration, float length, Color color, float lifeSpan, Color endColor)
	{
		this.position = position;
		this.velocity = velocity;
		this.acceleration = acceleration;
		this.length = length;
        this.particleColor = color;
		this.lifeSpan = initialLifeSpan = lifeSpan;

		this.startPoint = this.endPoint = position;

		this.startColor = color;
		this.endColor = endColor;
	}

	public void Update()
	{
		if (!active) return;

		velocity += acceleration * Time.deltaTime;

		startPoint = position + velocity * Time.deltaTime;
		// The segment runs from the new position back to a point length behind the old position
		// along the motion direction; with zero velocity, normalized is zero and endPoint equals
		// the old position.
		endPoint = position - velocity.normalized * length;

		position = startPoint;

		lifeSpan -= Time.deltaTime;
		// The blend factor is remaining over initial life: with 2 s initial and 0.5 s left it is
		// 0.25, three quarters of the way to endColor.
		particleColor = Color.Lerp(endColor, startColor, (lifeSpan / initialLifeSpan));

		if (lifeSpan <= 0.0f)
		{
			active = false;
		}
	}
}
