/*
 * Steers a follower's NavMeshAgent around Conway in two modes. In idle mode it wanders near Conway
 * and pauses for 3–10 seconds after a random number of turns. Active mode starts once Conway moves
 * more than 5 units from where idling began. It ends after Conway's desired velocity has been zero
 * for over 0.1 seconds. Both modes turn a heading at up to 180 degrees per second, smooth it over
 * 0.5 seconds, and aim the agent 5 units along it.
 */
using UnityEngine;

public class MuseumParkingEzraPlay : MonoBehaviour
{
	public CharacterManager conway;
	
	[HideInInspector] public bool idling;
	[HideInInspector] public Plane plane;
	[HideInInspector] public Vector3 planeOrigin;
	[HideInInspector] public Vector3 heading;
	[HideInInspector] public Vector3 targetHeading;
	[HideInInspector] public bool paused;

	protected NavMeshAgent agent;
	protected CharacterPlatformMovement platform;
	protected float idleTimeout;
	protected Noise1 fishtailNoise;

	protected bool newHeading;
	protected Vector3 dampedHeading;
	protected Vector3 headingVelocity;
	
	protected float originalMaxSpeed;
	protected float originalRunAnimationSpeed;

	protected int headingChanges;
	protected int maxHeadingChanges;
	protected float pauseTimeout;

	public void Start()
	{
		this.idling = true;
		this.agent = this.GetComponent<NavMeshAgent>();
		this.platform = this.GetComponent<CharacterPlatformMovement>();
		
		this.targetHeading = this.heading = this.transform.forward;

		this.planeOrigin = conway.transform.position;
		this.plane = new Plane((conway.transform.position - this.transform.position).normalized, conway.transform.position);

		this.fishtailNoise = new Noise1(64);
		this.originalMaxSpeed = this.platform.maxSpeed;
		this.originalRunAnimationSpeed = this.platform.runAnimationSpeed;
	}
	public void Update()
	{
		if (this.idling)
		{
			// Leaves idle mode only once Conway is more than 5 units from the point recorded when
			// idling began.
			if (Vector3.Distance(conway.transform.position, this.planeOrigin) > 5)
			{
				this.idling = false;
				this.idleTimeout = 0;
				this.paused = false;
			}
		}
		else
		{
			// While active, the plane is rebuilt each frame with its normal pointing from the
			// follower to Conway.
			this.planeOrigin = conway.transform.position;
			this.plane = new Plane((conway.transform.position - this.transform.position).normalized, conway.transform.position);

			// Counts how long Conway has had no desired velocity; any movement resets the count.
			if (this.conway.agent.desiredVelocity.sqrMagnitude == 0)
				this.idleTimeout += Time.deltaTime;
			else
				this.idleTimeout = 0;
			if (this.idleTimeout > 0.1f)
			{
				this.idling = true;
				// On going idle, the heading resets to Conway's facing and a new turn budget is
				// drawn; the int cast gives 2–4, or 5 only when Random.value is exactly 1.
				this.heading = this.targetHeading = this.dampedHeading = conway.transform.forward;
				this.headingVelocity = Vector3.zero;
				this.headingChanges = 0;
				this.maxHeadingChanges = (int)Mathf.Lerp(2, 5, Random.value);
			}
		}
		if (!this.idling) // Active follower mode
		{
			var distance = Vector3.Distance(this.transform.position, conway.transform.position);
			// Speed rises with distance; with originalMaxSpeed 3 it is 4.5 at 4 units away and 6
			// at 8 or more.
			var maxSpeed = Mathf.Lerp(this.originalMaxSpeed, 6.0f, distance / 8.0f);
			this.platform.maxSpeed = maxSpeed;
			// The run animation is scaled by the same ratio, for example 4.5 / 3 = 1.5 times.
			this.platform.runAnimationSpeed = (maxSpeed / this.originalMaxSpeed) * this.originalRunAnimationSpeed;

			this.platform.mobility = Mathf.MoveTowards(this.platform.mobility, 1, Time.deltaTime);

			var conwayToThis = (this.transform.position - conway.transform.position).normalized;
			var ma = conwayToThis;
			var mb = conway.transform.forward;
			// mc is 0 when the follower is straight ahead of Conway and 1 when directly behind; it
			// blends the plane's axes toward Conway's own axes.
			var mc = Vector3.Angle(mb, ma) / 180.0f;

			var right = Vector3.Lerp(Vector3.Cross(plane.normal, Vector3.up), conway.transform.right, mc);
			var forward = Vector3.Lerp(plane.normal, conway.transform.forward, mc);

			// The point lies back from Conway along the blended forward, by the follower's
			// distance capped at 2. Sideways it gets a slow noise sway remapped by ×2−1 and scaled
			// by 10, mc and Conway's speed divided by 5.
			var point = planeOrigin - forward * Mathf.Min(Vector3.Distance(this.transform.position, conway.transform.position), 2) + right * (fishtailNoise.Cubic(Time.time * 0.01f) * 2 - 1) * 10 * mc * conway.agent.velocity.magnitude / 5;

			// Pushes any point closer than 2 units out to exactly 2 units from Conway in the same
			// direction.
			if (Vector3.Distance(point, conway.transform.position) < 2.0f)
			{
				point = conway.transform.position - (conway.transform.position - point).normalized * 2.0f;
			}

			this.targetHeading = (point - this.transform.position).normalized;

			// Caps turning at 180 degrees per second, then smooths the result over 0.5 seconds
			// before setting the destination.
			this.heading = Vector3.RotateTowards(this.heading, this.targetHeading, Time.deltaTime * 180*Mathf.Deg2Rad, 0);
			this.dampedHeading = Vector3.SmoothDamp(this.dampedHeading, this.heading, ref this.headingVelocity, 0.5f);
			this.agent.SetDestination(this.transform.position + this.dampedHeading * 5);
			
			Debug.DrawRay(point, Vector3.up, Color.red);
		}
		else // Idle follower mode
		{
			// Idle mode restores the original speed and animation rate.
			this.platform.maxSpeed = this.originalMaxSpeed;
			this.platform.runAnimationSpeed = this.originalRunAnimationSpeed;

			this.heading = Vector3.RotateTowards(this.heading, this.targetHeading, Time.deltaTime * 180*Mathf.Deg2Rad, 0);
			this.dampedHeading = Vector3.SmoothDamp(this.dampedHeading, this.heading, ref this.headingVelocity, 0.5f);
			var distance = Vector3.Distance(this.transform.position, conway.transform.position);
			
			if (!this.paused)
			{
				// Mobility climbs at 0.25 per second, so it takes four seconds to go from 0 to
				// full.
				this.platform.mobility = Mathf.MoveTowards(this.platform.mobility, 1.0f, Time.deltaTime * 0.25f);

				// Once farther than 8 units, the follower heads straight back toward Conway,
				// because the 180-degree turn reverses the away direction.
				if (!this.newHeading && distance > 8)
				{
					this.targetHeading = 
						Quaternion.LookRotation((this.transform.position - conway.transform.position).normalized) *
						Quaternion.Euler(0, 180, 0) * Vector3.forward;
					this.newHeading = true;
				}
				// On coming within 8 units, it takes a heading toward Conway offset 10–90 degrees
				// left or right and keeps it until it is beyond 8 again, counting one turn.
				if (this.newHeading && distance < 8)
				{
					this.targetHeading = 
						Quaternion.LookRotation((conway.transform.position - this.transform.position).normalized) *
						Quaternion.Euler(0, Mathf.Lerp(10, 90, Random.value) * (Random.value < 0.5f ? -1 : 1), 0) * 
						Vector3.forward;
					this.newHeading = false;
					this.headingChanges++;
				}

				// At start both counters are 0, so the first idle frame pauses at once.
				if (this.headingChanges == this.maxHeadingChanges)
				{
					this.paused = true;
					this.pauseTimeout = Mathf.Lerp(3, 10, Random.value);
				}

				this.agent.SetDestination(this.transform.position + this.dampedHeading * 5);
			}
			else
			{
				// While paused, mobility falls at 1 per second and the 3–10 second timer runs
				// down; when it reaches 0, wandering resumes with a fresh turn budget.
				this.platform.mobility = Mathf.MoveTowards(this.platform.mobility, 0, Time.deltaTime);
				this.pauseTimeout = Mathf.MoveTowards(this.pauseTimeout, 0, Time.deltaTime);
				if (this.pauseTimeout == 0)
				{
					this.paused = false;
					this.headingChanges = 0;
					this.maxHeadingChanges = (int)Mathf.Lerp(2, 5, Random.value);
				}
			}

			Debug.DrawRay(this.transform.position, this.heading, Color.red);
			Debug.DrawRay(this.transform.position, this.dampedHeading, Color.yellow);
		}
		
		Debug.DrawRay(planeOrigin, plane.normal, Color.green);
	}
}
