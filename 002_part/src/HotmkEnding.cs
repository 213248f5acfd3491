/*
 * Stages an ending conversation by reacting to named events. Each speaking event points Donald's
 * and Lula's attention at chosen targets and turns every party member toward the speaker after a
 * random delay. The start and end events set the party's look speed to 2 and back to 6, and the
 * end event also clears their looks.
 */
using UnityEngine;

public class HotmkEnding : MonoBehaviour {
	public Transform poiLula;
	public Transform poiDonald;
	public Transform poiMiddle;
	public Transform poiFloor;

	public CharacterPointOfInterest donald;
	public CharacterPointOfInterest lula;
	public CharacterManager[] party;

	public CharacterManager conway;
	public CharacterManager shannon;
	public CharacterManager ezra;
	public CharacterManager junebug;
	
	public void Start() {
		EventManager.AddEventListener("hotmk-ending-started", HotmkEndingStarted);
		EventManager.AddEventListener("hotmk-ending-ended", HotmkEndingEnded);
		EventManager.AddEventListener("nobody-speaking", NobodySpeaking);
		EventManager.AddEventListener("donald-speaking", DonaldSpeaking);
		EventManager.AddEventListener("lula-speaking", LulaSpeaking);
		EventManager.AddEventListener("party-speaking", PartySpeaking);
		EventManager.AddEventListener("conway-looks-floor", ConwayLooksFloor);
		EventManager.AddEventListener("shannon-looks-conway", ShannonLooksConway);
	}
	
	public void HotmkEndingStarted() {
		foreach(CharacterManager cm in party)
			cm.poi.speed = 2f;
	}

	public void HotmkEndingEnded() {
		foreach(CharacterManager cm in party) {
			cm.poi.speed = 6;
			cm.ClearLook();
		}
	}

	/// <summary>
	/// Clears both speakers' targets and passes null to every party member's look.
	/// </summary>
	public void NobodySpeaking() {
		donald.poi = null;
		lula.poi = null;
		foreach(CharacterManager cm in party) {
			LookDelayed(cm, null);
		}
	}

	/// <summary>
	/// While Donald speaks he faces the middle point, Lula faces him, and the party looks at him.
	/// </summary>
	public void DonaldSpeaking() {
		donald.poi = poiMiddle;
		lula.poi = poiDonald;
		foreach(CharacterManager cm in party) {
			LookDelayed(cm, poiDonald);
		}
	}

	public void LulaSpeaking() {
		donald.poi = poiLula;
		lula.poi = poiMiddle;
		foreach(CharacterManager cm in party) {
			LookDelayed(cm, poiLula);
		}
	}

	public void PartySpeaking() {
		donald.poi = poiMiddle;
		lula.poi = poiMiddle;
		foreach(CharacterManager cm in party) {
			LookDelayed(cm, poiMiddle);
		}
	}

	public void ConwayLooksFloor() {
		conway.LookAt(poiFloor);
	}

	public void ShannonLooksConway() {
		// Shannon looks at Conway's focus transform rather than his root.
		shannon.LookAt(conway.focus);
	}

	/// <summary>
	/// Random.value gives a delay between 0 and 1, so heads turn at staggered moments rather than
	/// in unison.
	/// </summary>
	public void LookDelayed(CharacterManager cm, Transform t) {
		StartCoroutine(TimeUtils.Delay(delegate() {
			cm.LookAt(t);
		}, Random.value));
	}
}
