/*
 * Ties the scene's ambient and speech loops to named events. Each looping clip is started once
 * here at volume zero and keeps playing. Later events only fade the captured PlayingSound handles
 * in or out. Lula and computer speech exclude each other through two captured flags.
 */
using UnityEngine;

public class DemoAudioCYOA : MonoBehaviour
{
	public AudioClip computerStartupSound;
	public AudioClip computerDrone;
	public AudioClip caveSound;
	public AudioClip hikingSound;
	public AudioClip computerSpeechSound;
	public AudioClip lulaSpeechSound;
	public AudioClip paSound;
	public AudioClip highwaySound;
	public AudioClip officeSound;

	private void Start ()
	{
		// Started muted, so the hiking events and cyoa-lighten can fade this running loop in and
		// out.
		PlayingSound hikingSoundPlayer = AudioManager.PlayClip(hikingSound, true, 0.2f);
		hikingSoundPlayer.Volume = 0;

		PlayingSound caveSoundPlayer = AudioManager.PlayClip(caveSound, true, 0.2f);
		caveSoundPlayer.Volume = 0;
		
		PlayingSound paSoundPlayer = AudioManager.PlayClip(paSound, true, 0.5f);
		paSoundPlayer.Volume = 0;
		
		// Darkening fades the gallery-tagged sounds out over 60 and brings the PA loop in over 1.
		// cyoa-lighten reverses this, with a gallery fade-in over 10.
		EventManager.AddEventListener("cyoa-darken", delegate {
			AudioManager.FadeOutTag("gallery", 60, false);
			StartCoroutine(paSoundPlayer.FadeIn(1));
		}, false);
		
		EventManager.AddEventListener("cyoa-lighten", delegate {
			AudioManager.FadeInTag("gallery", 10, false);
			StartCoroutine(hikingSoundPlayer.FadeOut(3));
			StartCoroutine(caveSoundPlayer.FadeOut(3));
			StartCoroutine(paSoundPlayer.FadeOut(3));
		}, false);
		
		EventManager.AddEventListener("cyoa-computer-startup", delegate {
			AudioManager.PlayClip(computerStartupSound, false, 0.25f);
		}, false);
		
		EventManager.AddEventListener("cyoa-start-hiking", delegate {
			StartCoroutine(hikingSoundPlayer.FadeIn(3));
		}, false);
		
		EventManager.AddEventListener("cyoa-end-hiking", delegate {
			StartCoroutine(hikingSoundPlayer.FadeOut(3));
		}, false);
		
		EventManager.AddEventListener("cyoa-start-cave", delegate {
			StartCoroutine(caveSoundPlayer.FadeIn(3));
		}, false);
		
		EventManager.AddEventListener("cyoa-end-cave", delegate {
			StartCoroutine(caveSoundPlayer.FadeOut(3));
		}, false);
		
		// Both speech loops play all the time at zero volume. The speak events below only
		// crossfade which one is heard.
		PlayingSound lulaSpeechPlayer = AudioManager.PlayClip(lulaSpeechSound, true, 0);
		lulaSpeechPlayer.Volume = 0;
		
		PlayingSound computerSpeechPlayer = AudioManager.PlayClip(computerSpeechSound, true, 0);
		computerSpeechPlayer.Volume = 0;
		
		// These flags are shared by the handlers. For example, after two lula-speak events in a
		// row the fade runs once, and the second event returns early.
		bool lulaSpeaking = false;
		bool computerSpeaking = false;
		
		EventManager.AddEventListener("lula-speak", delegate {
			if (lulaSpeaking)
				return;
			
			lulaSpeaking = true;
			computerSpeaking = false;
			
			StartCoroutine(computerSpeechPlayer.FadeOut(1));
			StartCoroutine(lulaSpeechPlayer.FadeIn(1));
		}, false);
		
		EventManager.AddEventListener("computer-speak", delegate {
			if (computerSpeaking)
				return;
			
			lulaSpeaking = false;
			computerSpeaking = true;
			
			StartCoroutine(lulaSpeechPlayer.FadeOut(1));
			StartCoroutine(computerSpeechPlayer.FadeIn(1));
		}, false);
		
		EventManager.AddEventListener("other-speak", delegate {
			computerSpeaking = false;
			lulaSpeaking = false;
			
			StartCoroutine(lulaSpeechPlayer.FadeOut(1));
			StartCoroutine(computerSpeechPlayer.FadeOut(1));
		}, false);
		
		// A second cyoa-lighten listener, beside the one above, silences both voices and resets
		// the flags, so the next speak event fades in again.
		EventManager.AddEventListener("cyoa-lighten", delegate {
			computerSpeaking = false;
			lulaSpeaking = false;
			StartCoroutine(lulaSpeechPlayer.FadeOut(1));
			StartCoroutine(computerSpeechPlayer.FadeOut(1));
		}, false);

		// The highway and office loops stay silent until cyoa-driving or cyoa-office, and
		// cyoa-end-conclusion fades both out.
		PlayingSound highwayPlayer = AudioManager.PlayClip(highwaySound, true, 0.125f);
		highwayPlayer.Volume = 0;
		
		PlayingSound officePlayer = AudioManager.PlayClip(officeSound, true, 0.125f);
		officePlayer.Volume = 0;
		
		EventManager.AddEventListener("cyoa-office", delegate {
			StartCoroutine(officePlayer.FadeIn(3));
		}, false);
		
		EventManager.AddEventListener("cyoa-driving", delegate {
			StartCoroutine(highwayPlayer.FadeIn(3));
		}, false);
		
		EventManager.AddEventListener("cyoa-end-conclusion", delegate {
			StartCoroutine(highwayPlayer.FadeOut(1));
			StartCoroutine(officePlayer.FadeOut(1));
		}, false);
	}
}
