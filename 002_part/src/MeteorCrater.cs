/*
 * On start, sends Conway's navigation agent to its initial position and sets overworld-saw-crater
 * to true.
 */
using UnityEngine;

public class MeteorCrater : MonoBehaviour
{
    public CharacterManager conway;
    public Transform conwayInitialPosition;

    public void Start()
    {
        conway.agent.SetDestination(conwayInitialPosition.position);
        GameStateManager.main.SetGameVar("overworld-saw-crater", "true");
    }
}
