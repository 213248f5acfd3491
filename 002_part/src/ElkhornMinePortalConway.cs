/*
 * Freezes Conway's platform movement at Start by setting its mobility to 0, and caches its
 * NavMeshAgent.
 */
using UnityEngine;

public class ElkhornMinePortalConway : MonoBehaviour {

    protected NavMeshAgent agent;
    protected CharacterPlatformMovement platformMovement;

    public void Start() {
        agent = GetComponent<NavMeshAgent>();
        platformMovement = GetComponent<CharacterPlatformMovement>();
        platformMovement.mobility = 0;
    }

}
