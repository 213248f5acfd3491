/*
 * Drives a NavMeshAgent companion that trails another agent using three states. It idles until the
 * leader is farther than maxFollowRange, chases until it is within minFollowRange, then coasts to
 * a halt. On entering the tavern area, while the talked-to-harry condition string holds, it leads
 * the way to barLocation, and leaving the area returns it to idling.
 */
using UnityEngine;

public class OverworldBikeFollower : MonoBehaviour { 
	public NavMeshAgent followAgent;
	public float minFollowRange;
	public float maxFollowRange;
	public float stoppingDistance;
	public string condition;
	public Transform barLocation;

	public OverworldBikeFollowerState state;
	protected NavMeshAgent agent;
	
	public void Start() {
		agent = GetComponent<NavMeshAgent>();
		state = OverworldBikeFollowerState.Idling;

		// SetActive(false) does not end Start, so a hidden follower still registers the tavern
		// listeners.
		if(!GameStateManager.main.CheckCondition(condition)) {
			gameObject.SetActive(false);
		}

		EventManager.AddEventListener("enter-tavern-area", OnEnterTavernArea);
		EventManager.AddEventListener("exit-tavern-area", OnExitTavernArea);
	}
	
	public void Update () {
		switch(state) {
			case OverworldBikeFollowerState.Leading:
				agent.SetDestination(barLocation.position);
				break;

			case OverworldBikeFollowerState.Idling:
				if(Vector3.Distance(transform.position, followAgent.transform.position) > maxFollowRange) {
					state = OverworldBikeFollowerState.Following;
				}
				break;

			case OverworldBikeFollowerState.Following:
				// A zero remainingDistance is not taken as arrival, so the chase continues;
				// otherwise the destination is set velocity * stoppingDistance ahead so the agent
				// coasts.
				if(agent.remainingDistance != 0 && agent.remainingDistance < minFollowRange) {
					agent.SetDestination(transform.position + agent.velocity * stoppingDistance);
					state = OverworldBikeFollowerState.Idling;
				}
				else {
					agent.SetDestination(followAgent.transform.position);
				}
				break;
		}
	}

	private void OnEnterTavernArea() {
		if(GameStateManager.main.CheckCondition("!lower-depths-talked-to-harry-after-song")) {
			state = OverworldBikeFollowerState.Leading;
		}
	}
	
	private void OnExitTavernArea() {
		if(GameStateManager.main.CheckCondition("!lower-depths-talked-to-harry-after-song")) {
			state = OverworldBikeFollowerState.Idling;
		}
	}
}
