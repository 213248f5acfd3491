using UnityEngine;

/// <summary>
/// A named set of interchangeable footstep clips for one ground type.
/// </summary>
[System.Serializable]
public class CharacterFootstepCollection {

	// Name of the footstep sfx (e.g. "Wood", "Grass", etc)
	public string name;

	// The sounds in the footstep sfx collection (e.g. for wood, there are multiple individual wood footstep sfx for variety)
	public AudioClip[] sounds;
	
}
