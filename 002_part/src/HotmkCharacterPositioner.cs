/*
 * Places the party at a scene entry point and decides who leads. The party and entry point come
 * from inspector debug values or from game state, and the party is snapped onto the matching spawn
 * list with a preset camera closeup. One frame later the first member becomes the tagged leader
 * followed by the Marker and camera, and each later member follows the one before it. Two frames
 * later the camera snaps to the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class HotmkCharacterPositioner : MonoBehaviour {
	public List<CharacterManager> conwayLeaderParty;
	public List<CharacterManager> shannonLeaderParty;

	public List<Transform> brokenBridge;
	public List<Transform> fixedBridge;
	public List<Transform> donald;
	public List<Transform> xanadu;
	public List<Transform> xanaduEnding;

	public bool debug;
	public DebugPosition debugPosition;
	public DebugParty debugParty;
	
	void Start() {
		List<CharacterManager> party;
		string entryPoint = string.Empty;

		EventManager.AddEventListener("unlock-gate", delegate() {
			// Whoever raises 'unlock-gate', this listener calls Marker.Unlock with false.
			Marker.main.Unlock(false);
		});
		
		if(debug) { // Use the debug values
			party = ((debugParty == HotmkCharacterPositioner.DebugParty.ShannonLed)
				? shannonLeaderParty
					: conwayLeaderParty);
			switch(debugPosition) {
			case HotmkCharacterPositioner.DebugPosition.BrokenBridge:
				entryPoint = "broken-bridge";
				break;
			case HotmkCharacterPositioner.DebugPosition.FixedBridge:
				entryPoint = "fixed-bridge";
				// Raised a frame later, which gives every other Start, such as the gate listeners,
				// a chance to register first.
				StartCoroutine(TimeUtils.DelayOneFrame(delegate() {
					EventManager.TriggerEvent("unlock-gate");
				}));
				break;
			case HotmkCharacterPositioner.DebugPosition.Donald:
				entryPoint = "donald";
				break;
				case HotmkCharacterPositioner.DebugPosition.Xanadu:
				entryPoint = "xanadu";
				break;
				case HotmkCharacterPositioner.DebugPosition.XanaduEnding:
				entryPoint = "xanadu-ending";
				break;
			}
		} else { // Read from game state
			// Shannon leads once the 'distillery-completed-graveyard' condition holds; otherwise
			// Conway leads.
			party = (GameStateManager.main.CheckCondition("distillery-completed-graveyard")
					? shannonLeaderParty
					: conwayLeaderParty);
			entryPoint = GameStateManager.main.GetGameVar("hotmk-entry-point").ToString();
			
			if(entryPoint == "xanadu" && GameStateManager.main.CheckCondition("xanadu-played-full")) {
				// If we are coming to Xanadu, but we've gone through it before,
				// show the End Location.
				entryPoint = "xanadu-ending";
			}
		}
		
		// Set now so the camera has a subject before the delayed leader setup. The party must hold
		// at least one member.
		HotmkCamera.main.player = party[0];

		switch(entryPoint) {
		// An unknown or empty entry point falls through to the broken bridge.
		default:
		case "broken-bridge":
			MovePartyTo(party, brokenBridge);
			break;
		case "fixed-bridge":
			MovePartyTo(party, fixedBridge);
			break;
		case "donald":
			// Starts fully zoomed in and eases out to the normal view.
			HotmkCamera.main.closeup = 1;
			HotmkCamera.main.closeupTarget = 0;
			MovePartyTo(party, donald);
			break;
		case "xanadu":
			HotmkCamera.main.closeup = 1;
			HotmkCamera.main.closeupTarget = 1;
			MovePartyTo(party, xanadu);
			break;
		case "xanadu-ending":
			HotmkCamera.main.closeup = 0.7f;
			HotmkCamera.main.closeupTarget = 0.7f;
			MovePartyTo(party, xanaduEnding);
			
			// Locks the Marker, and the 'walk-disable-roberta' event fires one frame later.
			Marker.main.Lock();
			StartCoroutine(TimeUtils.DelayOneFrame(delegate() {
				EventManager.TriggerEvent("walk-disable-roberta");
			}));
			break;
		}

		// Wait a frame to  allow the agents to position themselves without pathing.
		StartCoroutine(TimeUtils.DelayOneFrame(delegate() {
			CharacterManager leader = party[0];
			Marker.main.follower = leader.agent;
			HotmkCamera.main.player = leader;

			leader.gameObject.tag = "Player";
			leader.GetComponent<CharacterCompanion>().target = null;
			leader.ClearFollow();

			// Each member from index 1 follows the one before it, forming a chain behind the
			// leader.
			for(int i = 1; i < party.Count; i++) {
				party[i].gameObject.tag = "Untagged";
				party[i].GetComponent<CharacterCompanion>().target = party[i - 1];
				party[i].Follow(party[i - 1]);
			}
		}));
	}

	private void MovePartyTo(List<CharacterManager> party, List<Transform> locations) {
		// Position the current player first, because the camera is likely to center
		// around that character.
		for(int i = 0; i < party.Count; i++) {
			// The locations list needs at least as many entries as the party.
			party[i].SnapTo(locations[i], false);
		}

		// Waits two frames, one more than the leader setup, so the snap frames the final leader.
		StartCoroutine(TimeUtils.DelayFrames(HotmkCamera.main.SnapToPlayer, 2));
	}

	public enum DebugParty {
		ShannonLed,
		ConwayLed
	}

	public enum DebugPosition {
		BrokenBridge,
		FixedBridge,
		Donald,
		Xanadu,
		XanaduEnding
	}
}
