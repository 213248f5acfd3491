/*
 * Inside the trigger the camera is marked at the top and any entering character gets mobility 0;
 * the player leaving clears the flag and gives every party member mobility 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class HotmkOrbitBoundary : MonoBehaviour
{
	public List<CharacterManager> party;

	public void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			HotmkCamera.main.atTop = true;
		}

		CharacterManager player = other.GetComponent<CharacterManager>();

		if (player != null)
		{
			player.SetMobility(0f);
		}
	}

	public void OnTriggerExit(Collider other)
	{
		if (other.tag == "Player")
		{
			HotmkCamera.main.atTop = false;
			
			SetPartyMobility(other.GetComponent<CharacterManager>(), 1f);
		}
	}

	public void SetPartyMobility(CharacterManager player, float mobility)
	{
		foreach (CharacterManager member in party)
		{
			member.SetMobility(mobility);
		}
	}
}
