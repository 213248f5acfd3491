/*
 * Reacts to staged events with dialog and ambience changes. When pew passengers are seated at the
 * top, it suppresses all actors, starts the pew conversation at a fixed screen position and lowers
 * the outside audio. On the matching events it fades the TV hum in, down, and out together with
 * the church ambience.
 */
using UnityEngine;

public class DistilleryDialog : MonoBehaviour {
	public static DistilleryDialog main;
	public Vector3 screenDialogPosition;

	public TextAsset pewConversation;
	
	public void Awake() {
		// Only the first instance becomes main; later ones still handle events but cannot be
		// reached through it.
		if(!main) {
			main = this;
		}
	}
	
	// Use this for initialization
	public void Start() {
		EventManager.AddEventListener("pew-passengers-seated", OnPewPassengersSeated);
		EventManager.AddEventListener("elevator-rumble", OnElevatorRumble);
		
		EventManager.AddEventListener("start-tv-hum", OnStartTvHum);
		EventManager.AddEventListener("lower-tv-hum", OnLowerTvHum);
	}
	
	public void OnPewPassengersSeated() {		
		if(DistilleryPew.main.atTop) {
			Actor.suppressAll = true;
			DialogManager.LoadAndStartConversation(pewConversation, screenDialogPosition, 0, true, false);
			
			AudioEventManager.main.FadeTo("outside", 0.1f, 0.05f, false);
		}
	}
	
	public void OnStartTvHum() {
		AudioEventManager.main.FadeIn("tv-hum", 0.01f);
	}
	
	public void OnLowerTvHum() {
		AudioEventManager.main.FadeTo("tv-hum", 0.1f, 0.05f, false);
	}
	
	public void OnElevatorRumble() {
		AudioEventManager.main.FadeOut("ominous-church", 1.0f, true);
		AudioEventManager.main.FadeOut("tv-hum", 1.0f, true);
	}
}
