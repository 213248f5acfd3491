/*
 * Plays the band music once, when a player or companion stands in this trigger after the gate is
 * unlocked, and records that in game state so it does not replay. Starting raises 'band-start' and
 * fades out fire-tagged sounds. After a 200 delay it raises 'band-end' and sets the volume target
 * back to 0. Every frame the volume and pan move toward their targets.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class HotmkGateMusicTrigger : MonoBehaviour {
	public float fadeSpeed = 0.18f;

	private bool triggeredBand;
	private bool haveCharacter;

	private float targetVolume;
	private float targetPanLevel;
	private Transform player;
	private bool gateActive;

	private void Start() {
		if(GameStateManager.main.CheckCondition("hotmk-band-appeared"))
			triggeredBand = true;
		if(GameStateManager.main.CheckCondition("hotmk-talked-to-donald-and-lula-after-xanadu"))
			OnUnlockGate();
		EventManager.AddEventListener("unlock-gate", OnUnlockGate);
		
		targetPanLevel = 0.5f;
		// A Player-tagged object must exist when this starts.
		player = GameObject.FindWithTag("Player").transform;
	}
	
	public void FixedUpdate() {
		// Cleared each physics step and set again by OnTriggerStay, so it reflects only characters
		// inside during the latest step.
		haveCharacter = false;
	}
	
	private void Update() {
		if(haveCharacter && !triggeredBand && gateActive) {
			EventManager.TriggerEvent("band-start");
			triggeredBand = true;
			audio.Play();

			targetVolume = 1;
			GameStateManager.main.SetGameVar("hotmk-band-appeared", "true", true);
			AudioManager.FadeOutTag("fire", 6f);
			
			StartCoroutine(TimeUtils.Delay(delegate() {
				EventManager.TriggerEvent("band-end");
				targetVolume = 0;
			}, 200f));
		}
		
		// Smoothly change pan level.
		targetPanLevel = 0.5f + Mathf.Clamp(-((player.position.y + 3) / 50), 0, 1) / 2;
		// Pan runs from 0.5 at player y -3 to 1 at y -53 or lower, so y -28 gives 0.75. Both
		// values shift by fadeSpeed per second, so volume takes about 5.6 seconds to go from 0 to
		// 1 at 0.18.
		audio.volume = Mathf.MoveTowards(audio.volume, targetVolume, Time.deltaTime * fadeSpeed);
		audio.panLevel = Mathf.MoveTowards(audio.panLevel, targetPanLevel, Time.deltaTime * fadeSpeed);
	}

	public void OnTriggerStay(Collider other) {
		if(other.tag == "Player" || other.GetComponent<CharacterCompanion>() != null) {
			haveCharacter = true;
		}
	}

	private void OnUnlockGate() {
		gateActive = true;
	}
}
