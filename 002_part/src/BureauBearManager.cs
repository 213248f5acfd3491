/*
 * Acts as a trigger volume: when the Player-tagged collider enters, every listed bear watches that
 * character's focus, and on exit they all return to gazing. The first instance to wake becomes the
 * static main, whose points of interest the bears share.
 */
using UnityEngine;

public class BureauBearManager : MonoBehaviour 
{
	public static BureauBearManager main;

	public BureauBear[] bears;
	public Transform[] pointsOfInterest;

	public void Awake()
	{
		if(!main)
		{
			main = this;
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			foreach(BureauBear bear in bears)
			{
				bear.Watch(other.GetComponent<CharacterManager>().focus);
			}
		}
	}

	public void OnTriggerExit(Collider other)
	{
		if(other.tag == "Player")
		{
			foreach(BureauBear bear in bears)
			{
				bear.Unwatch();
			}
		}
	}
}
