using UnityEngine;

public class MuseumParkingEzraFollowZone : MonoBehaviour
{
	public CharacterManager conway;
	public CharacterManager ezra;

	private MuseumParkingEzraPlay ezraPlay;
	private CharacterFollower ezraFollow;

	/// <summary>
	/// Both components must be on ezra's GameObject.
	/// </summary>
	void Start()
	{
		// Get character components
		ezraPlay = ezra.GetComponent<MuseumParkingEzraPlay>();
		ezraFollow = ezra.GetComponent<CharacterFollower>();
	}

	void OnTriggerEnter(Collider other)
	{
		// Only one of play and follow is enabled at a time: Ezra follows while Conway is inside
		// the zone and plays once Conway leaves.
		if(other.gameObject == conway.gameObject)
		{
			// Let ezra follow conway
			ezraPlay.enabled = false;
			ezraFollow.enabled = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject == conway.gameObject)
		{
			// Let ezra play with the toy again
			ezraPlay.enabled = true;
			ezraFollow.enabled = false;
		}
	}
}
