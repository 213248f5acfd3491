using UnityEngine;

// Abstract signal receiver for what a visitor looks like,
// Dispatched from "BureauWorkerTrigger".
public class BureauWorker : MonoBehaviour
{
	/// <summary>
	/// When set, the trigger skips this worker on watch and unwatch.
	/// </summary>
	[HideInInspector]
	public bool manual;
	
	// Do something cool!
	public virtual void Watch (Transform t) { }
	
	// And then stop doing it.
	public virtual void Unwatch () { }
}
