// Part of the headless stand-in for the Unity engine (UnityEngine.dll): navigation. There is no
// navigation mesh: the ground counts as open everywhere, an agent walks straight toward its
// destination at its speed, and NavMesh queries answer accordingly.
namespace UnityEngine
{
	public enum ObstacleAvoidanceType
	{
		NoObstacleAvoidance = 0,
		HighQualityObstacleAvoidance = 4
	}

	public enum OffMeshLinkType
	{
		LinkTypeManual = 0
	}

	public class OffMeshLink : Component
	{
	}

	public struct OffMeshLinkData
	{
		private Vector3 start, end;
		private OffMeshLinkType type;
		private OffMeshLink link;

		public Vector3 startPos { get { return start; } }
		public Vector3 endPos { get { return end; } }
		public OffMeshLinkType linkType { get { return type; } }
		public OffMeshLink offMeshLink { get { return link; } }
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public float distance { get; set; }
	}

	public sealed class NavMeshPath
	{
		internal Vector3[] points = new Vector3[0];

		public Vector3[] corners { get { return (Vector3[])points.Clone(); } }
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		// Open ground: nothing blocks the way.
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit();
			hit.position = targetPosition;
			hit.distance = Vector3.Distance(sourcePosition, targetPosition);
			return false;
		}

		// The walkable ground is the solid collider (not on the layer raycasts ignore) nearest above or
		// below the point within maxDistance: the point lands on its top. With none there, the ground is
		// open and the point is on the mesh as it is.
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit();
			hit.position = sourcePosition;
			float reach = Mathf.Min(maxDistance, 100f);
			RaycastHit ground;
			if (Physics.Raycast(sourcePosition + Vector3.up * reach, Vector3.down, out ground, 2f * reach, ~(1 << 2)) && !ground.collider.isTrigger)
				hit.position = ground.point;
			hit.distance = Vector3.Distance(sourcePosition, hit.position);
			return true;
		}
	}

	public class NavMeshObstacle : Behaviour
	{
	}

	public class NavMeshAgent : Behaviour
	{
		private Vector3 target;
		private bool hasTarget;
		private bool stopped;
		private bool updatePositionValue = true;
		private Vector3 currentVelocity;

		public float speed = 3.5f;
		internal float angularSpeed = 120f;
		internal float stoppingDistance;
		public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public bool updateRotation = true;
		public int walkableMask = -1;

		public bool updatePosition
		{
			get { return updatePositionValue; }
			set
			{
				updatePositionValue = value;
			}
		}

		private Vector3 agentPosition
		{
			// As in Unity 4: with updatePosition off the agent only plans, from wherever the script that
			// moves the transform has put it.
			get { return transform.position; }
		}

		// The agent plans from the transform, so with updatePosition off its simulated position
		// already stands where the script put the transform.
		public Vector3 nextPosition
		{
			get { return agentPosition; }
			set { if (updatePositionValue) transform.position = value; }
		}

		public Vector3 destination
		{
			get { return hasTarget ? target : agentPosition; }
			set { SetDestination(value); }
		}

		public bool SetDestination(Vector3 target)
		{
			this.target = target;
			hasTarget = true;
			stopped = false;
			return true;
		}

		public bool isOnOffMeshLink { get { return false; } }
		public OffMeshLinkData currentOffMeshLinkData { get { return new OffMeshLinkData(); } }
		public void CompleteOffMeshLink() { }

		public float remainingDistance
		{
			get { return hasTarget ? Vector3.Distance(agentPosition, target) : 0f; }
		}

		public NavMeshPath path
		{
			get
			{
				var p = new NavMeshPath();
				if (hasTarget) p.points = new Vector3[] { agentPosition, target };
				return p;
			}
		}

		public Vector3 steeringTarget { get { return hasTarget ? target : agentPosition; } }

		public Vector3 velocity { get { return currentVelocity; } }

		public Vector3 desiredVelocity
		{
			get
			{
				if (!hasTarget || stopped) return Vector3.zero;
				Vector3 to = target - agentPosition;
				float arrive = Mathf.Max(stoppingDistance, 0.01f);
				return to.magnitude <= arrive ? Vector3.zero : to.normalized * speed;
			}
		}

		public void Stop()
		{
			stopped = true;
			currentVelocity = Vector3.zero;
		}

		public void Resume()
		{
			stopped = false;
		}

		// As in Unity, an agent switched off loses its path: switched on again it stands where it is.
		private void OnEnable()
		{
			hasTarget = false;
			currentVelocity = Vector3.zero;
		}

		public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
		{
			return NavMesh.Raycast(agentPosition, targetPosition, out hit, walkableMask);
		}

		private void Update()
		{
			if (!hasTarget || stopped) return;
			float dt = Time.deltaTime;
			Vector3 pos = agentPosition;
			Vector3 to = target - pos;
			float dist = to.magnitude;
			float arrive = Mathf.Max(stoppingDistance, 0.01f);
			if (dist <= arrive)
			{
				currentVelocity = Vector3.zero;
				hasTarget = false;
				return;
			}
			Vector3 dir = to / dist;
			float step = Mathf.Min(speed * dt, dist);
			currentVelocity = dir * speed;
			pos = pos + dir * step;
			if (updatePositionValue) transform.position = pos;

			if (updateRotation)
			{
				var flat = new Vector3(dir.x, 0f, dir.z);
				if (flat.sqrMagnitude > 1e-8f)
					transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
			}

			if (dist - step <= arrive)
			{
				currentVelocity = Vector3.zero;
				hasTarget = false;
			}
		}
	}
}
