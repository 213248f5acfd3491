/*
 * Line-based emitter. Emit replaces all particles with particleCount new ones, each drawing
 * position, velocity, acceleration, length, brightness and lifespan from per-axis random ranges.
 * Update steps every particle before the base Line update, and LateUpdate recomputes the local
 * bounds of active particles for GetMinPoint and GetMaxPoint. OnDrawLines draws each active
 * particle as one GL line segment. Expired particles stay in the list, skipped, until the next
 * Emit.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineParticleSystem : Line
{
	public Color color;
	public Color endColor;

	public int particleCount;

	public float minLifeSpanRandom;
	public Vector3 baseVelocity = Vector3.zero;
	public Vector3 minPositionRandom = Vector3.zero;
	public Vector3 maxPositionRandom = Vector3.zero;
	public Vector3 minVelocityRandom = Vector3.zero;
	public Vector3 maxVelocityRandom = Vector3.zero;
	public float maxLifeSpanRandom;
	public float baseParticleLifeSpan = 1.0f;
	public Vector3 acceleration = Vector3.zero;

	public float particleLength;
	public float minLengthRandom;
	public float maxLengthRandom;

    public Vector3 minAccelerationRandom = Vector3.zero;
    public Vector3 maxAccelerationRandom = Vector3.zero;


	public float minColorValueRandom;
	public float maxColorValueRandom;

	/// <summary>
	/// Local-space box of active particle positions, rebuilt each LateUpdate.
	/// </summary>
	Bounds bounds;

	List<LineParticle> particles;

    // Use this for initialization
    public override void Awake()
    {
		base.Awake();

		particles = new List<LineParticle>();
    }

	public void Emit()
	{
		// Previous particles are dropped, so each Emit is a full burst rather than an addition.
		particles.Clear();

		for (int i = 0; i < particleCount; i++)
		{
			Vector3 position = new Vector3(Random.Range(minPositionRandom.x, maxPositionRandom.x), Random.Range(minPositionRandom.y, maxPositionRandom.y), Random.Range(minPositionRandom.z, maxPositionRandom.z));

			Vector3 velocity = baseVelocity;
			velocity += new Vector3(Random.Range(minVelocityRandom.x, maxVelocityRandom.x), Random.Range(minVelocityRandom.y, maxVelocityRandom.y), Random.Range(minVelocityRandom.z, maxVelocityRandom.z));

			Color c = color;
			float v = Random.Range(minColorValueRandom, maxColorValueRandom);
			// One random value is added to all four channels, alpha included; e.g. v = 0.1 turns
			// (0.5, 0.5, 0.5, 1) into (0.6, 0.6, 0.6, 1.1).
			c += new Color(v, v, v, v);

			// e.g. base 1 s with a random range of -0.2 to 0.5 gives lifespans between 0.8 and 1.5
			// s.
			float lifeSpan = baseParticleLifeSpan + Random.Range(minLifeSpanRandom, maxLifeSpanRandom);

			Vector3 acceleration = Vector3.zero;
            acceleration += new Vector3(Random.Range(minAccelerationRandom.x, maxAccelerationRandom.x), Random.Range(minAccelerationRandom.y, maxAccelerationRandom.y), Random.Range(minAccelerationRandom.z, maxAccelerationRandom.z));

			particles.Add(new LineParticle(position, velocity, acceleration, particleLength + Random.Range(minLengthRandom, maxLengthRandom), c, lifeSpan, endColor));
		}
	}

	// Update is called once per frame
	public override void Update()
	{
		foreach (LineParticle p in particles)
		{
			p.Update();
		}

		base.Update();
	}

	public void LateUpdate()
	{
		// Starts as a zero box at the origin, so the local origin is always inside the bounds,
		// even with no active particles.
		bounds = new Bounds(Vector3.zero, Vector3.zero);

		foreach (LineParticle p in particles)
		{
			if (p.active)
			{
				// Particle positions are converted from world to this object's local space before
				// being added.
				bounds.Encapsulate(transform.InverseTransformPoint(p.position));
			}
		}
	}

	public override void OnDrawLines()
	{
		GL.Begin(GL.LINES);

		// Draw the particle lines.
		foreach (LineParticle p in particles)
		{
			if (!p.active) continue;

			GL.Color(p.particleColor);
			GL.Vertex(p.startPoint);
			GL.Vertex(p.endPoint);
		}

		GL.End();
	}

	public override Vector3 GetMinPoint()
	{
		return bounds.min;
	}

	public override Vector3 GetMaxPoint()
	{
		return bounds.max;
	}
}
