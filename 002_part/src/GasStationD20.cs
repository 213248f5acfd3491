/*
 * Shows a pickable die and its Actor prompt when the player is inside this trigger and the die is
 * marked Available. Both the "met-gamers" condition and an absent "picked-up-d20" are also
 * required. FadeIn turns the renderer on, and Update eases _Albedo toward 1. FadeOut hides the die
 * at once and zeroes _Albedo. The "grab-d20" event records the pickup, turns the TV off and
 * disables this component.
 */
using UnityEngine;

public class GasStationD20 : MonoBehaviour {

	public Actor actor;
	public Transform die;

	private bool available;

	private bool playerInRange;
	private CameraActor cameraActor;

	private float targetAlbedo;
	/// <summary>
	/// Each Awake overwrites this, so the last instance to wake is the one reached through main.
	/// </summary>
	public static GasStationD20 main;

	void Awake() {
		main = this;
	}

	void Start() {
		die.renderer.enabled = false;

		if (GameStateManager.main.CheckCondition("picked-up-d20")) {
			// Once the die has been picked up, disabling the component stops Update. Start still
			// goes on to set Available and register the listener.
			enabled = false;
		}

		Available = false;

		EventManager.AddEventListener("grab-d20", ()=>{
			GameStateManager.main.SetGameVar("picked-up-d20", "true", true);
			GasStation.main.TvOff();

			enabled = false;

			die.renderer.enabled = false;
			
		});

	}

	void Update () {
		float currentAlbedo = die.renderer.material.GetFloat("_Albedo");
		// With a factor of deltaTime × 5, about 8% of the remaining gap closes per frame at 60
		// fps.
		die.renderer.material.SetFloat("_Albedo", Mathf.Lerp(currentAlbedo, targetAlbedo, Time.deltaTime * 5f));
	}

	public bool Available {
		get { 
			return available;
		}
		set {
			available = value;
			actor.enabled = available;
			
			// Making the die available while the player is already inside replays the actor's
			// enter handling with the player's collider, so the prompt appears without a fresh
			// trigger entry.
			if (playerInRange && available == true && !GameStateManager.main.CheckCondition("picked-up-d20") && GameStateManager.main.CheckCondition("met-gamers")) {
				FadeIn();
				
				actor.OnTriggerEnter(GameObject.FindWithTag("Player").collider);
				actor.modal.visible = true;
			}
			else if (playerInRange && available == false) {
				actor.OnTriggerExit(GameObject.FindWithTag("Player").collider);

				FadeOut();
				actor.modal.visible = false;
			}
		}
	}

	void OnTriggerEnter(Collider other){
		if (other.tag == "Player") {
			playerInRange = true;
			// Entering while Conway's lamp is on does not fade the die in.
			if (!GasStationConway.main.lampEnabled && available && !GameStateManager.main.CheckCondition("picked-up-d20") && GameStateManager.main.CheckCondition("met-gamers")) {
				FadeIn();
			}
		}
	}

	void OnTriggerExit(Collider other){
		if (other.tag == "Player") {
			actor.OnTriggerExit(GameObject.FindWithTag("Player").collider);
			playerInRange = false;

			FadeOut();
		}
	}
	
	void FadeIn() {
		die.renderer.enabled = true;
		targetAlbedo = 1f;
	}
	
	void FadeOut() {
		die.renderer.enabled = false;
		// _Albedo is reset to 0 so the next FadeIn starts dark.
		die.renderer.material.SetFloat("_Albedo", 0f);
		targetAlbedo = 0f;
	}
		
}
