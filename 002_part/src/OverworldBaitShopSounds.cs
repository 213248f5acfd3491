/*
 * Plays three looping ambience clips for the bait shop scene and fades each toward a target volume
 * that story events set. The bait-shop-start event creates the three players and bait-shop-end
 * stops and clears them, while the other events only change target volumes and pass road-sound
 * fade events on. Update eases each existing player toward its target every frame, so a target set
 * before the players exist takes effect once they do.
 */
using UnityEngine;

public class OverworldBaitShopSounds : MonoBehaviour {

	public AudioClip tankSound;
	public AudioClip flashbackBirdSound;
	public AudioClip radioSound;

	private PlayingSound tankSoundPlayer;
	private PlayingSound flashbackBirdSoundPlayer;
	private PlayingSound radioSoundPlayer;

	private float tankSoundTargetVolume = 0;
	private float flashbackBirdSoundTargetVolume = 0;
	private float radioSoundTargetVolume = 0;

	private void Start () {
		EventManager.AddEventListener("bait-shop-start", () => {
			tankSoundPlayer = AudioManager.PlayClip(tankSound, true, 0);
			flashbackBirdSoundPlayer = AudioManager.PlayClip(flashbackBirdSound, true, 0);
			radioSoundPlayer = AudioManager.PlayClip(radioSound, true, 0);
		});
		
		EventManager.AddEventListener("bait-shop-end", () => {
			tankSoundPlayer.Stop();
			tankSoundPlayer = null;

			flashbackBirdSoundPlayer.Stop();
			flashbackBirdSoundPlayer = null;

			radioSoundPlayer.Stop();
			radioSoundPlayer = null;
		});

		EventManager.AddEventListener("bait-shop-outside", () => {
			EventManager.TriggerEvent("restore-road-sounds");
			tankSoundTargetVolume = 0;
			radioSoundTargetVolume = 0;
		});
		
		EventManager.AddEventListener("bait-shop-inside", () => {
			EventManager.TriggerEvent("fade-out-road-sounds");
			tankSoundTargetVolume = 0.1f;

			// The radio joins the inside mix only after the basketball question has been asked;
			// otherwise its target keeps its previous value.
			if(GameStateManager.main.CheckCondition("asked-bait-shop-cashier-about-basketball")) {
				radioSoundTargetVolume = 0.1f;
			}
		});
		
		EventManager.AddEventListener("bait-shop-approach-tanks", () => {
			tankSoundTargetVolume = 0.25f;
			radioSoundTargetVolume = 0;
		});

		EventManager.AddEventListener("bait-shop-flashback", () => {
			tankSoundTargetVolume = 0;
			radioSoundTargetVolume = 0;
			
			// The bird target is raised three seconds later, so a bait-shop-flashback-end arriving
			// within those three seconds is overwritten when the delay fires.
			StartCoroutine(TimeUtils.Delay(() => {
				flashbackBirdSoundTargetVolume = 0.1f;
			}, 3));
		});
		
		EventManager.AddEventListener("bait-shop-flashback-end", () => {
			flashbackBirdSoundTargetVolume = 0;

			if(GameStateManager.main.CheckCondition("asked-bait-shop-cashier-about-basketball")) {
				radioSoundTargetVolume = 0.1f;
			}
		});

		EventManager.AddEventListener("bait-shop-radio-on", () => {
			radioSoundTargetVolume = 0.1f;
		});
	}
	
	private void Update () {
		if(flashbackBirdSoundPlayer != null) {
			// The bird eases slowly: at 60 fps Time.deltaTime / 4 is about 0.004, closing roughly
			// 0.4% of the gap each frame, while tank and radio use deltaTime * 4, about 6.7% a
			// frame.
			flashbackBirdSoundPlayer.Volume = Mathf.Lerp(flashbackBirdSoundPlayer.Volume, flashbackBirdSoundTargetVolume, Time.deltaTime / 4f);
		}
			
		if(tankSoundPlayer != null) {
			tankSoundPlayer.Volume = Mathf.Lerp(tankSoundPlayer.Volume, tankSoundTargetVolume, Time.deltaTime * 4f);
		}

		if(radioSoundPlayer != null) {
			radioSoundPlayer.Volume = Mathf.Lerp(radioSoundPlayer.Volume, radioSoundTargetVolume, Time.deltaTime * 4f);
		}
	}
}
