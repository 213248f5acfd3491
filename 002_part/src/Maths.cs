using UnityEngine;

/// <summary>
/// Motion toward a target with a velocity the caller keeps between frames (passed by ref). The
/// value speeds up at "acceleration" units per second squared up to "maxSpeed" units per second,
/// brakes in time to stop on the target, and on arrival returns the target itself with the
/// velocity set to exactly zero, so callers can test either for equality.
/// </summary>
public static class Maths
{
	/// <summary>
	/// A negative deceleration brakes at the acceleration; a negative deltaTime uses
	/// Time.deltaTime. With no time passing nothing changes.
	/// </summary>
	public static float AccelerateTowards(float current, float target, ref float velocity, float acceleration = 1f, float maxSpeed = 1f, float deceleration = -1f, float deltaTime = -1f)
	{
		if (deceleration < 0) deceleration = acceleration;
		if (deltaTime < 0) deltaTime = Time.deltaTime;
		if (deltaTime <= 0) return current;

		float distance = Mathf.Abs(target - current);
		if (distance == 0) {
			velocity = 0;
			return target;
		}

		float direction = target > current ? 1f : -1f;
		float speed = velocity * direction;
		float desired = DesiredSpeed(distance, maxSpeed, deceleration);

		if (speed < desired) {
			speed = Mathf.Min(desired, speed + acceleration * deltaTime);
		} else {
			speed = Mathf.Max(desired, speed - deceleration * deltaTime);
		}

		if (speed > 0 && speed * deltaTime >= distance) {
			velocity = 0;
			return target;
		}

		velocity = speed * direction;
		return current + velocity * deltaTime;
	}

	/// <summary>
	/// The same motion in space: the velocity turns toward the target as well as speeding up and
	/// braking.
	/// </summary>
	public static Vector3 AccelerateTowards(Vector3 current, Vector3 target, ref Vector3 velocity, float acceleration, float maxSpeed)
	{
		float deltaTime = Time.deltaTime;
		if (deltaTime <= 0) return current;

		Vector3 offset = target - current;
		float distance = offset.magnitude;
		if (distance == 0) {
			velocity = Vector3.zero;
			return target;
		}

		Vector3 desired = offset / distance * DesiredSpeed(distance, maxSpeed, acceleration);
		velocity = Vector3.MoveTowards(velocity, desired, acceleration * deltaTime);

		Vector3 step = velocity * deltaTime;
		if (Vector3.Dot(step, offset) > 0 && step.magnitude >= distance) {
			velocity = Vector3.zero;
			return target;
		}

		return current + step;
	}

	/// <summary>
	/// The fastest speed from which braking at "deceleration" still stops within "distance", capped
	/// at maxSpeed.
	/// </summary>
	private static float DesiredSpeed(float distance, float maxSpeed, float deceleration)
	{
		return Mathf.Min(maxSpeed, Mathf.Sqrt(2 * deceleration * distance));
	}
}
