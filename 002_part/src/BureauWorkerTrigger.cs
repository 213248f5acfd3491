using UnityEngine;

// This trigger dispatches periodic activities
// To some number of exposed "Bureau Workers".
public class BureauWorkerTrigger : MonoBehaviour
{
	public BureauWorker[] workers;  // The workers this trigger affects

	[HideInInspector]
	public float visitTime = 0;
	
	public float timeout = 10;       // How long must a visitor stay until there's a reaction
	
	public string watchEvent;       // Event to call when watching is initiated
	public string unwatchEvent;     // Event to call when unwatching is initiated
	
	[HideInInspector]
	public bool watchInitiated = false; // Whether we've initiated watching
	
	[HideInInspector]
	public CharacterManager visitor;    // Who's visiting?

	[HideInInspector]
	public bool suppress;
	
	public void Update ()
	{
		// If we have a visitor, increment the time they have visited
		// And if the visit time is up...
		if (visitor != null)
		{
			// Increment time
			visitTime += Time.deltaTime;
			
			// Start watching
			if ((visitTime >= timeout) && (! watchInitiated) && (!suppress))
			{
				// Set before StopWork so the reaction fires once per visit.
				watchInitiated = true;
				StopWork();
			}
		}
		else
		{
			// Resume only if watching had started; leaving early just resets the timer.
			if (watchInitiated)
			{
				ResumeWork();
				watchInitiated = false;
			}
			
			// A visitor who leaves and returns starts the timeout from zero.
			visitTime = 0;
		}
	}
	
	public void StopWork ()
	{
		foreach (BureauWorker w in workers)
			if (! w.manual)
				w.Watch(visitor.focus);
		
		// An empty event name means no event is fired.
		if (watchEvent.Length > 0)
			EventManager.TriggerEvent(watchEvent);
	}
	
	public void ResumeWork ()
	{
		foreach (BureauWorker w in workers)
			if (! w.manual)
				w.Unwatch();
		
		if (unwatchEvent.Length > 0)
			EventManager.TriggerEvent(unwatchEvent);
	}
	
	public void OnTriggerEnter (Collider other)
	{
		// Only the player counts; a second player entering replaces the first as visitor.
		if (other.tag == "Player")
			visitor = other.GetComponent<CharacterManager>();
	}
	
	public void OnTriggerExit (Collider other)
	{
		if (other.tag == "Player")
			visitor = null;
	}
}
