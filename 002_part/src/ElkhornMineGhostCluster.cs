/*
 * Groups the child ghosts and summons or vanishes those that are active, behind a per-cluster
 * chance. inProximity is cleared every FixedUpdate and set again by OnTriggerStay for a Player
 * collider, so it reads true only while the player is inside the trigger; ElkhornMineGhostManager
 * uses it to choose clusters.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElkhornMineGhostCluster : MonoBehaviour
{
	
	#region public members
	
	public float chanceOfAppearing = 1.0f;

	#endregion
	
	#region protected members
	
	[HideInInspector]
	public bool inProximity;	
	protected List<ElkhornMineGhost> ghosts;
	
	#endregion
	
	#region public methods
	
	public void Start()
	{
		ghosts = new List<ElkhornMineGhost>();
		foreach(ElkhornMineGhost eg in GetComponentsInChildren<ElkhornMineGhost>())
		{
			ghosts.Add(eg);
		}
	}
	
	public void FixedUpdate()
	{
		inProximity = false;
	}
	
	public void OnTriggerStay(Collider other)
	{
		if(other.tag == "Player")
		{
			inProximity = true;
		}
	}
	
	public void Summon()
	{
		// A chance of 0 never passes; ElkhornMineGhostFollowers sets this to block the cluster.
		if(Random.value < chanceOfAppearing)
		{
			foreach(ElkhornMineGhost eg in ghosts)
			{
				if(eg.gameObject.activeInHierarchy)
				{	
					eg.Summon();
				}
			}
		}
	}
	
	public void Vanish()
	{
		foreach(ElkhornMineGhost eg in ghosts)
		{
			if(eg.gameObject.activeInHierarchy)
			{	
				eg.Vanish();
			}
		}
	}
	
	#endregion
}
