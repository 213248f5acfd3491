/*
 * Plays the Conway ending by unsuppressing each listed actor only inside its time window, on a
 * timer that runs while the tram light is on and no actor lock is active. Start hides every listed
 * actor except exitActor and disables the component, so the timer stays idle until
 * ElkhornMine.ConwayFork calls Run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One inspector row; an endTime below zero keeps the actor unsuppressed indefinitely once
/// startTime has passed.
/// </summary>
[System.Serializable]
public class ElkhornMineConwayEndingActorTimer
{
	public Actor actor;
	public float startTime;
	public float endTime;
}

public class ElkhornMineConwayEndingSequence : MonoBehaviour
{
	public Actor exitActor;
	public List<ElkhornMineConwayEndingActorTimer> actorTimerList;
	private float timer;
	private bool running;
	
	public void Start()
	{
		EventManager.AddEventListener("actor-lock", delegate() {
			running = false;
		});

		EventManager.AddEventListener("actor-release", delegate() {
			running = true;
		});

		EventManager.AddEventListener("tram-light-on", delegate() {
			running = true;
		});
	
		EventManager.AddEventListener("tram-light-off", delegate() {
			running = false;
		});
		
		enabled = false;
		foreach(ElkhornMineConwayEndingActorTimer et in actorTimerList)
		{
			if(et.actor != exitActor)
			{
				et.actor.gameObject.SetActive(false);
			}
		}
	}
	
	public void Run()
	{
		// timer is never reset, so a second Run continues from where the first one stopped.
		running = enabled = true;
		
		foreach(ElkhornMineConwayEndingActorTimer et in actorTimerList)
		{
			et.actor.gameObject.SetActive(true);
			et.actor.suppress = true;
		}
	}
	
	public void Update()
	{
		if(running)
		{
			timer += Time.deltaTime;
		}
		
		foreach(ElkhornMineConwayEndingActorTimer et in actorTimerList)
		{
			// With startTime 2 and endTime 5: at timer 1 the actor is suppressed, at 3 it is free,
			// at 6 it is suppressed again; with endTime -1 it stays free from 2 onward.
			if(et.startTime <= timer)
			{
				if(et.endTime < 0 || et.endTime >= timer)
				{
					et.actor.suppress = false;
				}
				else
				{
					et.actor.suppress = true;
				}
			}
			else
			{
				et.actor.suppress = true;
			}
		}
	}
}
