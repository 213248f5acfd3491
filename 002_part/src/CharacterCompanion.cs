/*
 * Shows or hides a companion character based on a game-state condition, and keeps its
 * CharacterManager following target while enabled. GetParty returns a character followed by the
 * managers of every active companion whose target is that character.
 */
using UnityEngine;

public class CharacterCompanion : MonoBehaviour {

	public string condition;
	
	public CharacterManager target;
	
	[HideInInspector]
	public CharacterManager manager;
		
	public void Start () {
	
		manager = GetComponent<CharacterManager>();
	
		if (!GameStateManager.main.CheckCondition(condition, true)) {
		
			gameObject.SetActive(false);
		
		} else if (target != null) {
			
			manager.Follow(target);
			
		}
		
	}
	
	public void OnEnable () {

		// OnEnable runs before Start on first activation, so manager is still null then; Start
		// makes that first Follow call instead.
		if (manager != null && target != null) {	
			manager.Follow(target);
		}
		
	}
	
	public void OnDisable () {
	
		if (manager != null && target != null) {
			manager.ClearFollow();
		}
		
	}
	
	public static CharacterManager[] GetParty (CharacterManager character) {
	
		var party = new System.Collections.Generic.List<CharacterManager>();
		party.Add(character);
		
		var companions = UnityEngine.Object.FindObjectsOfType(typeof(CharacterCompanion)) as CharacterCompanion[];
		
		foreach (CharacterCompanion companion in companions) {
			if (companion.target != null && companion.target == character) {
				party.Add(companion.manager);
			}
		}
		
		return party.ToArray();
	
	}

}
