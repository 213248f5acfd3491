/*
 * Coordinates the ghost clusters found among its children. On each "elkhorn-mine-spark" it summons
 * clusters that are active and near the player, but only in darkness and after the global chance
 * roll; when the tram light turns on it vanishes those nearby clusters. summonDuration is read by
 * each ghost to time its body.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElkhornMineGhostManager : MonoBehaviour
{
	
	#region public members
	
	public static ElkhornMineGhostManager main;
	public ElkhornMineTramLight tramLight;
	public float summonDuration = 1.0f;
	public float globalChanceOfAppearing = 1.0f;
	
	#endregion
	
	#region protected members
	
	protected List<ElkhornMineGhostCluster> clusters;
	
	#endregion
	
	#region get/set
	
	/// <summary>
	/// Only an exact 0 counts as dark; any nonzero multiplier counts as lit.
	/// </summary>
	public bool darkness
	{
		get
		{
			// We only want ghosts to appear when the lantern is not lit
			return tramLight.toggleMultiplier == 0.0f;
		}
	}
	
	#endregion
	
	#region public methods
	
	public void Awake()
	{
		// The first instance to wake keeps the static reference; later ones leave it unchanged.
		if(!main) {main = this;}
	}
	
	public void Start()
	{	
		clusters = new List<ElkhornMineGhostCluster>();
		foreach(ElkhornMineGhostCluster egc in GetComponentsInChildren<ElkhornMineGhostCluster>())
		{
			clusters.Add(egc);
		}
		
		EventManager.AddEventListener("elkhorn-mine-spark", delegate() {
			Summon();
		});
		
		EventManager.AddEventListener("tram-light-on", delegate() {
			Vanish();
		});
	}
	
	public void Summon()
	{
		if(darkness && Random.value < globalChanceOfAppearing)
		{
			foreach(ElkhornMineGhostCluster egc in clusters)
			{
				if(egc.gameObject.activeInHierarchy && egc.inProximity)
				{
					egc.Summon();
				}
			}
		}
	}
	
	public void Vanish()
	{
		foreach(ElkhornMineGhostCluster egc in clusters)
		{
			// Only clusters flagged near the player in the latest physics step are vanished;
			// others are left to their ghosts' own timed hide.
			if(egc.gameObject.activeInHierarchy && egc.inProximity)
			{
				egc.Vanish();
			}
		}
	}
	
	#endregion
}
