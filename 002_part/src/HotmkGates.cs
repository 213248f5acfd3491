/*
 * Swings a pair of gate doors about their local z axis. They ease toward angle 0 while a player or
 * companion stands in the trigger after the gate is unlocked, and toward their configured angles
 * otherwise. Unlocking comes from the 'unlock-gate' event or a saved condition; it enables the
 * hint collider and swaps which marker trigger is active.
 */
using UnityEngine;

public class HotmkGates : MonoBehaviour {
	// Gate Rollers
	public Transform door;
	public Transform doorLeft;
	public Transform doorRight;
	public float doorLeftAngle;
	public float doorRightAngle;
	
	// On Gate Reset
	public MarkerTrigger fromGateTrigger;
	public MarkerTrigger fromOpeningTrigger;
	
	// On Unlock
	public BoxCollider gateHint;

	protected Vector3 doorLeftEulers;
	protected Vector3 doorRightEulers;
	protected float time;
	protected float timeTarget;
	protected float timeVelocity;
	protected bool haveCharacter;
	private bool gateActive;

	public void Start() {
		// Initial gate state
		doorLeftEulers = doorLeft.localEulerAngles;
		doorRightEulers = doorRight.localEulerAngles;

		fromGateTrigger.enabled = false;
		gateHint.enabled = false;

		EventManager.AddEventListener("unlock-gate", OnUnlockGate);

		if(GameStateManager.main.CheckCondition("hotmk-talked-to-donald-and-lula-after-xanadu"))
			OnUnlockGate();
	}
	

	private void OnUnlockGate() {
		gateActive = true;

		gateHint.enabled = true;
		fromGateTrigger.enabled = true;
		fromOpeningTrigger.enabled = false;
	}

	public void FixedUpdate() {
		// Reset every physics step; OnTriggerStay sets it again while a character remains inside.
		haveCharacter = false;
	}
	
	public void Update() {
		timeTarget = (haveCharacter && gateActive ? 0 : 1);
		// Uses a 3-second smooth time. Because time starts at 0, the doors begin at angle 0 and
		// swing out to their configured angles unless a character is present and the gate is
		// unlocked.
		time = Mathf.SmoothDamp(time, timeTarget, ref timeVelocity, 3f);

		doorLeft.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(0, doorLeftAngle, time));
		doorRight.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(0, doorRightAngle, time));
	}
	
	public void OnTriggerStay(Collider other) {
		if(other.tag == "Player" || other.GetComponent<CharacterCompanion>() != null) {
			haveCharacter = true;
		}
	}
}
