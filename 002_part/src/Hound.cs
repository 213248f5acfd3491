using UnityEngine;

/// <summary>
/// The hound keeps close to its master, the object tagged Player: it runs after
/// the master once further away than followRange, stops when it has caught up, and while the
/// master stays put it trots off to sniff at a spot nearby every few seconds. It only steers its
/// NavMeshAgent, and does nothing while that agent is off (GasStationTruck turns both off while the
/// hound rides in the truck).
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public class Hound : MonoBehaviour
{
	public float catchUpRange = 1.5f;
	public float followRange = 4.0f;
	public float sniffRadius = 3.0f;

	protected NavMeshAgent agent;
	protected bool following;
	protected float sniffTimeout;

	public void Start()
	{
		agent = GetComponent<NavMeshAgent>();
		sniffTimeout = Random.Range(2.0f, 5.0f);
	}

	public void Update()
	{
		if (agent == null || !agent.enabled)
		{
			return;
		}

		// Looked up each frame, because the player tag moves between characters.
		GameObject player = GameObject.FindWithTag("Player");
		if (player == null)
		{
			return;
		}
		Transform m = player.transform;

		float distance = Vector3.Distance(transform.position, m.position);

		if (distance > followRange)
		{
			following = true;
		}

		if (following)
		{
			if (distance <= catchUpRange)
			{
				// Caught up: stand still for a while before sniffing about.
				following = false;
				agent.Stop();
				sniffTimeout = Random.Range(2.0f, 5.0f);
			}
			else
			{
				// Aims for a spot catchUpRange short of the master, on the hound's side.
				Vector3 away = transform.position - m.position;
				away.y = 0.0f;
				away.Normalize();
				agent.SetDestination(m.position + away * catchUpRange);
			}
			return;
		}

		sniffTimeout = Mathf.MoveTowards(sniffTimeout, 0.0f, Time.deltaTime);
		if (sniffTimeout == 0.0f)
		{
			sniffTimeout = Random.Range(3.0f, 8.0f);

			float angle = Random.value * Mathf.PI * 2.0f;
			float radius = Mathf.Lerp(catchUpRange, sniffRadius, Random.value);
			Vector3 spot = m.position + new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle)) * radius;

			NavMeshHit hit;
			if (NavMesh.SamplePosition(spot, out hit, sniffRadius, -1))
			{
				spot = hit.position;
			}
			agent.SetDestination(spot);
		}
	}
}
