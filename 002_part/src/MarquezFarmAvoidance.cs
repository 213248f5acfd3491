/*
 * Inside this trigger, NavMesh agents lose obstacle avoidance; on leaving they get high-quality
 * avoidance, whatever they had before.
 */
using UnityEngine;

public class MarquezFarmAvoidance : MonoBehaviour 
{
	public void OnTriggerEnter(Collider other)
	{
		NavMeshAgent agent = other.GetComponent<NavMeshAgent>();
		if(agent != null)
		{
			agent.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
		}
	}

	public void OnTriggerExit(Collider other)
	{
		NavMeshAgent agent = other.GetComponent<NavMeshAgent>();
		if(agent != null)
		{
			agent.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		}
	}
}
