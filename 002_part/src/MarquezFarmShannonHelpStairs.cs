/*
 * When the shannon-companion condition holds, this action keeps realActor suppressed in its place;
 * otherwise it deactivates its GameObject. Once ready it stops MarquezFarmShannonHelp, waits three
 * seconds, moves suppression from realActor to its own actor, releases, and on release triggers
 * House on realActor.
 */
using System.Collections;
using UnityEngine;

public class MarquezFarmShannonHelpStairs : ActorAction
{
    public Actor realActor;

    public void Start()
    {
        if (GameStateManager.main.CheckCondition("shannon-companion"))
        {
            realActor.suppress = true;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public override void OnActionReady()
    {
        StartCoroutine(StopShannonHelp());
    }

    public IEnumerator StopShannonHelp()
    {
        MarquezFarmShannonHelp.main.StopHelp();
        yield return new WaitForSeconds(3f);
        realActor.suppress = false;
        actor.suppress = true;
        Release();
    }

    public override void OnActionRelease()
    {
        realActor.Trigger("House");
    }
}
