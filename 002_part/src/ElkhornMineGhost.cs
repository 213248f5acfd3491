using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ElkhornMineGhost : MonoBehaviour {

	#region public members
	
	public ElkhornMineGhostType type;
	public Transform summonTransform;
	public float chanceOfAppearing = 1.0f;

	#endregion
	
	#region protected members
	
	protected GameObject body;
	protected System.Random rand;
	protected List<GameObject> bodies;
	
	#endregion
	
	#region public methods

	/// <summary>
	/// Each child is one body variant; at least one child is required, or bodies[0] throws.
	/// </summary>
	public void Start()
	{
		rand = new System.Random();
		bodies = new List<GameObject>();
		foreach(Transform t in transform)
		{
			t.gameObject.SetActive(false);
			bodies.Add(t.gameObject);
		}
		
		// By default, the first body will be set
		body = bodies[0];
	}

	public void Summon()
	{
		// Random.value is in [0, 1), so a chance of 1 always appears and 0 never does.
		if(Random.value < chanceOfAppearing)
		{
			// If there are multiple body variations, select one at random
			body = bodies[rand.Next(0, bodies.Count)];
			
			// If a summon transform is set, we'll move the body to it
			if(summonTransform)
			{
				body.transform.position = summonTransform.position;
				body.transform.rotation = summonTransform.rotation;
			}
			
			// Callout for coroutine
			StartCoroutine(SummonCoroutine());		
		}
	}
	
	public void Vanish()
	{
		// Hides only the current body, so an earlier summon's coroutine can still hide a body that
		// has since been chosen again.
		body.SetActive(false);
	}
	
	/// <summary>
	/// Hides the body after the manager's summonDuration, even if Vanish already hid it.
	/// </summary>
	public IEnumerator SummonCoroutine()
	{
		// We do type-based behaviours first
		switch(type)
		{
			case ElkhornMineGhostType.Default: SummonDefault(); break;
			case ElkhornMineGhostType.Observer: SummonObserver(); break;
			case ElkhornMineGhostType.Walker: SummonWalker(); break;
		}
		
		// Show gameObject
		body.SetActive(true);
		
		// Wait
		yield return new WaitForSeconds(ElkhornMineGhostManager.main.summonDuration);
	
		// Hide gameObject
		body.SetActive(false);
	}
	
	#endregion
	
	#region methods

	public void SummonDefault()
	{
	}
	
	public void SummonObserver()
	{
		// We want the ghost to "face" the tram, but not twist around, so we
		// "look at" and then zero the vertical forward
		transform.LookAt(ElkhornMineTram.main.position);
		
		// Zero vertical insanity
		Vector3 forward = transform.forward;
		// Removing the y component keeps the ghost upright; a tram straight above or below leaves
		// a zero vector after normalising.
		forward.y = 0;
		forward.Normalize();
		transform.forward = forward;
	}
	
	public void SummonWalker()
	{
		// We want the ghosts to walk in the direction ONLY that the tram is traveling,
		// so we set the forward by direction of travel and zero the vertical component
		float velocityDirection = ElkhornMineTram.main.velocity < 0 ? -1 : 1;
		Vector3 forward = ElkhornMineTram.main.forward * velocityDirection;
		forward.y = 0;
		forward.Normalize();
		transform.forward = forward;
	}
	
	#endregion
}
