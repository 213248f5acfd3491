/*
 * Registers six listeners that walk characters into and out of three dwellings. On entering,
 * companions stop following and conway (or shannon, for the houseboat) walks to an enter point. On
 * exiting, the walker heads to an exit point, and after 3 seconds its move is cleared and
 * following resumes. The greenhouse and trailer exits also turn the cursor off for those 3
 * seconds.
 */
using UnityEngine;

public class MuseumEnterDwellings : MonoBehaviour {
	public Transform greenhouseEnterDestination;
	public Transform greenhouseExitDestination;
	public Transform houseboatEnterDestination;
	public Transform houseboatExitDestination;
	public Transform trailerEnterDestination;
	public Transform trailerExitDestination;
	
	public CharacterManager conway;
	public CharacterManager shannon;
	public CharacterManager dog;
		
	private void Start () {
		// Greeenhouse
		
		EventManager.AddEventListener("enter-greenhouse", delegate {
			shannon.ClearFollow();
			dog.ClearFollow();
			conway.MoveTo(greenhouseEnterDestination);
		});
		
		EventManager.AddEventListener("exit-greenhouse", delegate {
			conway.MoveTo(greenhouseExitDestination);
			EventManager.TriggerEvent("disable-cursor");
			// The move is cleared after the fixed delay whether or not the exit point was reached,
			// and then shannon and dog follow conway again.
			StartCoroutine(TimeUtils.Delay(delegate {
				EventManager.TriggerEvent("enable-cursor");
				conway.ClearMove();
				shannon.Follow(conway);
				dog.Follow(conway);
			}, 3f));
		});
		
		EventManager.AddEventListener("enter-houseboat", delegate {
			shannon.ClearFollow();
			shannon.MoveTo(houseboatEnterDestination);
		});
		
		EventManager.AddEventListener("exit-houseboat", delegate {
			shannon.MoveTo(houseboatExitDestination);
			// This exit leaves the cursor on and restores only shannon's following, matching
			// enter-houseboat, which clears only shannon's.
			StartCoroutine(TimeUtils.Delay(delegate {
				shannon.ClearMove();
				shannon.Follow(conway);
			}, 3f));
		});
		
		EventManager.AddEventListener("enter-trailer", delegate {			
			shannon.ClearFollow();
			dog.ClearFollow();
			conway.MoveTo(trailerEnterDestination);
		});
		
		EventManager.AddEventListener("exit-trailer", delegate {
			EventManager.TriggerEvent("disable-cursor");
			conway.MoveTo(trailerExitDestination);
			StartCoroutine(TimeUtils.Delay(delegate {
				EventManager.TriggerEvent("enable-cursor");
				conway.ClearMove();
				shannon.Follow(conway);
				dog.Follow(conway);
			}, 3f));
		});
	}
}
