using UnityEngine;

[System.Serializable]
public class MuseumUpperDwellingPhase
{
	public string label;
	public GameObject[] gameObjects;
	
}
/// <summary>
/// Only one phase's objects are meant to be active at a time. Start reads phases[0], so the array
/// needs at least one phase.
/// </summary>
public class MuseumUpperDwelling : MonoBehaviour
{
	public MuseumUpperDwellingPhase[] phases;

	[HideInInspector]
	public int phaseIndex = 0;
	
	[HideInInspector]
	public bool recentVisit = false;
	
	/// <summary>
	/// Later phases are deactivated before phase 0 is activated, so an object listed in both phase
	/// 0 and a later phase ends up active.
	/// </summary>
	public void Start()
	{
		// Loop over pahses
		for(int i=1; i<phases.Length; i++)
		{
			var phase = phases[i];
			
			// Disable game objects
			foreach(var gameObject in phase.gameObjects)
			{
				gameObject.SetActive(false);
			}
		}

		{
			var phase = phases[0];
			
			// Enable game objects
			foreach(var gameObject in phase.gameObjects)
			{
				gameObject.SetActive(true);
			}
		}
	}
	
	public void NextPhase()
	{
		// The last phase is terminal: NextPhase does nothing there, so the modulo below never
		// wraps.
		if(phaseIndex == phases.Length - 1)
			return;
		var phase = phases[phaseIndex];
		
		// Disable game objects
		foreach(var gameObject in phase.gameObjects)
		{
			gameObject.SetActive(false);
		}

		// Get new phase
		phaseIndex = (phaseIndex + 1) % phases.Length;
		// OnDwellingPhase goes only to scripts on this GameObject. It is sent after the old phase
		// is off and before the new phase's objects are activated.
		phase = phases[phaseIndex];

		// Broadcast message
		gameObject.SendMessage("OnDwellingPhase", phase.label, SendMessageOptions.DontRequireReceiver);
		
		// Enable game objects
		foreach(var gameObject in phase.gameObjects)
		{
			gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// If no label matches, every phase is deactivated and no message is sent. If several phases
	/// share a label, none of them is deactivated, and only the last is activated.
	/// </summary>
	public void SetPhase(string name)
	{
		// Loop over phases
		MuseumUpperDwellingPhase found = null;
		foreach(var phase in phases)
		{
			// Check if found
			if(phase.label == name)
			{
				found = phase;
				phaseIndex = System.Array.IndexOf(phases, phase);
				continue;
			}

			// Disable game objects
			foreach(var gameObject in phase.gameObjects)
			{
				gameObject.SetActive(false);
			}
		}
		
		// Check if found
		if(found != null)
		{
			// Broadcast message
			gameObject.SendMessage("OnDwellingPhase", found.label, SendMessageOptions.DontRequireReceiver);
			
			// Enable game objects
			foreach(var gameObject in found.gameObjects)
			{
				gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// An index outside the array deactivates every phase and sends no message.
	/// </summary>
	public void SetPhase(int index)
	{
		// Loop over pahses
		MuseumUpperDwellingPhase found = null;
		for(int i=0; i<phases.Length; i++)
		{
			var phase = phases[i];
			
			// Check if found
			if(i == index)
			{
				found = phase;
				phaseIndex = i;
				continue;
			}

			// Disable game objects
			foreach(var gameObject in phase.gameObjects)
			{
				gameObject.SetActive(false);
			}
		}
		
		// Check if found
		if(found != null)
		{
			// Broadcast message
			gameObject.SendMessage("OnDwellingPhase", found.label, SendMessageOptions.DontRequireReceiver);
		
			// Enable game objects
			foreach(var gameObject in found.gameObjects)
			{
				gameObject.SetActive(true);
			}
		}
	}
	
	public void OnTriggerExit(Collider other)
	{
		// Advances only when the camera leaves after the player entered the visit trigger.
		// Clearing the flag gives one advance per visit.
		if(other.tag == "MainCamera" && recentVisit)
		{
			// Advance scene
			NextPhase();
			
			// Remove recent visit
			recentVisit = false;
		}
	}
}
