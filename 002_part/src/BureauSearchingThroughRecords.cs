/*
 * Handles two events for Shannon. The first takes her off companion behaviour and walks her to the
 * record boxes. The second returns her to companion behaviour.
 */
using UnityEngine;

public class BureauSearchingThroughRecords : MonoBehaviour {
	
	public CharacterManager shannonManager;
	public CharacterManager conwayManager;
	public CharacterCompanion shannonCompanion;
	public Transform lookingThroughBoxesPosition;
	public Transform logbookPosition;
	
	void Start () {
		EventManager.AddEventListener("shannon-walk-to-boxes", OnShannonWalkToBoxes);
		EventManager.AddEventListener("shannon-return-to-logbook", OnShannonReturnToLogbook);
	}
	
	void OnShannonWalkToBoxes () {
		// Companion behaviour is off for the walk. On return it is switched back on only after
		// ClearMove has stopped any pending move.
		shannonCompanion.enabled = false;
		shannonManager.MoveTo(lookingThroughBoxesPosition, null);
	}
	
	void OnShannonReturnToLogbook () {
		shannonManager.ClearMove();
		shannonCompanion.enabled = true;
	}
	
}
