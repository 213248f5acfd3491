/*
 * Keeps one ghost cluster following the tram: each "elkhorn-mine-spark" moves the cluster to the
 * tram, and Update lets the cluster keep its chance only while a Player collider is in this
 * trigger, otherwise forcing it to 0. havePlayer uses the same FixedUpdate reset and OnTriggerStay
 * pattern as the cluster.
 */
using UnityEngine;

public class ElkhornMineGhostFollowers : MonoBehaviour
{
	#region public members
	
	public ElkhornMineTram tram;
	public ElkhornMineGhostCluster cluster;

	#endregion
	
	#region protected members

	protected bool havePlayer;
	protected float chanceOfAppearing;
	
	#endregion
	
	#region public methods
	
	public void Start()
	{
		// The cluster's chance is captured once here, because Update overwrites the cluster's own
		// value every frame.
		chanceOfAppearing = cluster.chanceOfAppearing;
		EventManager.AddEventListener("elkhorn-mine-spark", delegate(){
			Move();
		});
	}
	
	public void FixedUpdate()
	{
		havePlayer = false;
	}
	
	public void Move()
	{
		cluster.transform.position = tram.position;
	}
	
	public void Update()
	{
		if(havePlayer)
		{
			cluster.chanceOfAppearing = chanceOfAppearing;
		}
		else
		{
			cluster.chanceOfAppearing = 0.0f;
		}	
	}
	
	public void OnTriggerStay(Collider other)
	{
		if(other.tag == "Player")
		{
			havePlayer = true;
		}
	}
	
	#endregion
}
