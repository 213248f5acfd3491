/*
 * Controls the bureau's hermit crabs. It shows or hides them based on a stored game condition, and
 * it lets them appear when the pipe organ starts. It also steps through two lists of crab actors,
 * one lounge and one port. Each cycle first suppresses every actor, then after five seconds lets
 * the next one in each list through. Every frame it passes the inverse of the lighting blend to a
 * global shader value.
 */
using UnityEngine;
using System.Collections;

public class BureauCrabManager : MonoBehaviour 
{
	public Actor[] loungeCrabActors;
	public Actor[] portCrabActors;

	public Transform crabTransform;
	public Transform actorTransform;

	protected int loungeCrabActorsCursor;
	protected int portCrabActorsCursor;

	public void Start()
	{
		// Hermit crabs

		EventManager.AddEventListener("cycle-crab-actor", OnCycleCrabActor, false);
		EventManager.AddEventListener("start-pipe-organ", EnableCrabs, false);

		// EnableCrabs also stores the condition as true, so once the crabs have appeared they stay
		// on in later loads.
		if(!GameStateManager.main.CheckCondition("bureau-hermit-crabs"))
		{
			DisableCrabs();
		}
		else
		{
			EnableCrabs();
		}

		// Called once at start, so the first actor in each list becomes active five seconds after
		// the scene begins.
		OnCycleCrabActor();
	}

	public void Update()
	{
		// For example, a blend of 0.25 gives crabs an albedo factor of 0.75.
		Shader.SetGlobalFloat("_BureauCrabAlbedo", 1.0f - BureauLighting.main.blend);
	}	

	public void EnableCrabs()
	{	
		GameStateManager.main.SetGameVar("bureau-hermit-crabs", "true", true);

		crabTransform.gameObject.SetActive(true);
		actorTransform.gameObject.SetActive(true);
	}

	public void DisableCrabs()
	{
		crabTransform.gameObject.SetActive(false);
		actorTransform.gameObject.SetActive(false);
	}

	public void OnCycleCrabActor()
	{
		foreach(Actor actor in loungeCrabActors)
		{
			actor.suppress = true;
		}

		foreach(Actor actor in portCrabActors)
		{
			actor.suppress = true;
		}

		StartCoroutine(DelayedSetCrabActor());
	}

	public IEnumerator DelayedSetCrabActor()
	{
		yield return new WaitForSeconds(5);

		// Each cursor only moves forward. Once it is past the end of its list, later cycles leave
		// every actor in that list suppressed.
		if(loungeCrabActors.Length > 0 && loungeCrabActorsCursor < loungeCrabActors.Length)
		{
			loungeCrabActors[loungeCrabActorsCursor++].suppress = false;
		}
		
		if(portCrabActors.Length > 0 && portCrabActorsCursor < portCrabActors.Length)
		{
			portCrabActors[portCrabActorsCursor++].suppress = false;
		}
	}
}
