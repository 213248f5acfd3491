/*
 * Drives a tape-loop prop whose two reels, scrolling loop material and audio sources run only
 * while the tram light is dark. LateUpdate smooths the light's toggleMultiplier into
 * lightIntensity, so the playback rate r = 1 - lightIntensity falls to 0 as the light comes on.
 * Trigger callbacks record whether the player is inside this object's volume. When "tram-light-on"
 * fires with the player inside and the condition string passes, the tape actor's modal is
 * disabled, a conversation starts and actors are locked; "after-hearing-tape-done" releases them.
 * A coroutine picks a new random pitch dip every audioDuckChangeTime seconds.
 */
using UnityEngine;
using System.Collections;

public class ElkhornMineTapeLoop : MonoBehaviour {
	public ElkhornMineTramLight tramLight;
	public Transform loop;
	public Transform reel1;
	public Transform reel2;
	public float speed = 1.0f;
	public float damping = 1.0f;
	public float loopTimeScale = 1.0f;
	[HideInInspector]
	public float time;
	public TextAsset afterHearingTapeConversation;
	public Transform afterHearingTapeDialogPosition;
	// add a reference to the actor so that we can disable it
	public Actor tapeActor;
	// the following variables define how the audio ducks
	public float audioDuckChangeTime = 0.5f;
	public float audioDuckChangeAmount = 0.15f;
	/// <summary>
	/// Smoothed copy of tramLight.toggleMultiplier, running from 0 (light off, tape at full speed)
	/// to 1 (light on, tape stopped); lightIntensityVelocity is its SmoothDamp state.
	/// </summary>
	protected float lightIntensity;
	protected float lightIntensityVelocity;
	/// <summary>
	/// Random pitch dip in [0, audioDuckChangeAmount], subtracted from the target pitch.
	/// </summary>
	private float randomDuck;
	private AudioSource[] sources;
	private bool hasPlayer = false;

	void Start() {
		StartCoroutine(RandomDuck());
		sources = GetComponents<AudioSource>();
		
		// this event makes Cale start talking when the tram light turns on
		EventManager.AddEventListener("tram-light-on", () => {
			// Listeners that trigger conversations and actor locks only act when the player is
			// inside the trigger volume.
			if(hasPlayer && GameStateManager.main.CheckCondition("!elkhorn-mine-found-tape-player")) {
				// disable the tape actor
				tapeActor.modalEnabled = false;
				DialogManager.LoadAndStartConversation(afterHearingTapeConversation, afterHearingTapeDialogPosition.position, 0, false, false);
				EventManager.TriggerEvent("actor-lock");
			}
		});
		
		// this event allows Cale to be let go after he is done talking
		EventManager.AddEventListener("after-hearing-tape-done", () => {
			EventManager.TriggerEvent("actor-release");
		});
	}
	IEnumerator RandomDuck() {
		while(true) {
			randomDuck = Random.value * audioDuckChangeAmount;
			yield return new WaitForSeconds(audioDuckChangeTime);
		}
	}
	private float targetAudioPitch = 1.0f;
	public void LateUpdate() {
		// The damping time makes the tape wind down over about that many seconds rather than
		// stopping at once when the light switches on.
		lightIntensity = Mathf.SmoothDamp(lightIntensity, tramLight.toggleMultiplier, ref lightIntensityVelocity, damping);

		float r = 1.0f - lightIntensity;

		// With the light fully off and speed 1, time grows by 1 per second, which is one reel turn
		// per second; with the light fully on it stops growing.
		time += Time.deltaTime * r * speed;

		Vector3 euler;

		euler = reel1.transform.localEulerAngles;
		euler.y = time * 360.0f;
		reel1.transform.localEulerAngles = euler;

		euler = reel2.transform.localEulerAngles;
		euler.y = time * 360.0f;
		reel2.transform.localEulerAngles = euler;

		loop.renderer.material.SetFloat("_TimeOffset", time * loopTimeScale);
		
		if(sources.Length > 0) {
			// Example: r = 1, speed = 1 and randomDuck = 0.1 give a target pitch of 1.9; volume is
			// half the pitch, so pitch 1.9 plays at volume 0.95 and a stopped tape is silent.
			targetAudioPitch = (r * speed * 2.0f) - randomDuck;
			foreach(AudioSource source in sources) {
				source.pitch = Mathf.Lerp(source.pitch, targetAudioPitch, Time.deltaTime * 8.0f);
				source.volume = source.pitch / 2.0f;
			}
		}
	}
	
	public void OnTriggerEnter(Collider other) {
		// Only objects tagged "Player" count; exiting clears the flag, so the tape conversation
		// cannot start from outside the volume.
		if(other.gameObject.tag == "Player") {
			hasPlayer = true;
		}
	}
	public void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "Player") {
			hasPlayer = false;
		}
	}
}
