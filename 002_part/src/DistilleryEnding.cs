/*
 * Runs the distillery ending. Once the end-tour conversation has finished, the Player entering
 * this trigger calls Begin, which freezes Doolittle, sends the companions to their marks, switches
 * to the Ending camera and locks the marker. From then on Update moves endingTime from 0 toward 1:
 * it zooms the camera, dims the main light, raises the altar lights, halo and glow, swaps the
 * level geometry and crossfades the ambience into the drink music. The unhaunt-mouse event starts
 * fadeOutTime, which winds these back down. Event handlers stage the blocking, Conway's whiskey
 * shot, the guided drink click and the final scene change.
 */
using UnityEngine;
using System.Collections;

public class DistilleryEnding : MonoBehaviour {
	public static DistilleryEnding main;

	public CharacterManager doolittle;
	public CharacterManager conway;
	public CharacterManager shannon;
	
	public Transform doolittleStand;
	public Transform doolittleStandInitial;
	
	public Transform conwayStand;
	public Transform conwayStandInitial;
	
	public Transform shannonStand;
	public Transform shannonStandInitial;
	
	public Transform poiAddingMachine;
	
	public GameObject altarCameraHint;
	public GameObject edgeCameraHint;
	
	public Light altarLight;
	public Light altarLightAmbient;
	
	public float haloFactor;
	
	public GameObject wall;
	public GameObject cave;
	public GameObject ending;
	public GameObject pew;
	public GameObject distillation;
	public GameObject miscStructures;
		
	public Transform endingGlow;

	public float glowSpeed;
	public float lightSpeed;
	
	[HideInInspector]
	public bool endingAllowed;
	
	public GameObject endingTrigger;
	public GameObject controlRoomTrigger;
	public GameObject endingObstacles;
	
	public Actor drinkActor;
	public TextAsset afterDrinkConversation;
	
	public Actor endTourActor;
	
	[HideInInspector]
	public bool endingHasStarted;
	[HideInInspector]
	public bool sceneSwitched;

	[HideInInspector]
	public float endingTime;
	protected CameraControl endingControl;
	protected float endingTimeVelocity;
	
	protected float mainLightIntensity;
	protected float altarLightIntensity;
	protected float altarLightAmbientIntensity;
	protected Noise1 lightNoise;
	
	protected AnimationState shotAnim;
	protected float shotTime;
	
	protected float fadeOutTime;
	protected bool doFadeOut;
	
	protected PlayingAudioEventClip endingSound;
	protected float baseInsideVolume;
	protected float basePeripheryVolume;
	protected PlayingAudioEventClip insideSound;
	protected PlayingAudioEventClip peripherySound;
	
	public void Awake() {
		if(!main) {
			main = this;
		}
	}
	
	// Use this for initialization
	public void Start () {
		endingTrigger.SetActive(false);
		ending.SetActive(false);
		
		endingControl = CameraRig.main.controls["Ending"];
		
		Shader.SetGlobalFloat("_DistilleryHalo", 0.0f);
		
		// Altar lights
		altarLightIntensity = altarLight.intensity;
		// The authored intensity has just been stored; zeroing it keeps the light dark until
		// Update scales it back up with endingTime.
		altarLight.intensity = 0.0f;
		altarLightAmbientIntensity = altarLightAmbient.intensity;
		altarLightAmbient.intensity = 0.0f;
	
		// Glow
		endingGlow.renderer.material.SetFloat("_Albedo", 0.0f);
		endingGlow.renderer.enabled = false;
		
		lightNoise = new Noise1(64);
		
		// Update reads this state's enabled flag every frame, even before the ending, so Conway's
		// Animation component needs a ConwayWhiskeyShot clip.
		shotAnim = conway.animation["ConwayWhiskeyShot"];
		
		EventManager.AddEventListener("end-tour-end-conversation", OnEndTourEndConversation);
		EventManager.AddEventListener("ending-blocking", Blocking);
		// The coroutine handlers are wrapped in delegates so they can be registered like the plain
		// void handlers.
		EventManager.AddEventListener("ready-to-drink", delegate{ StartCoroutine(OnReadyToDrink()); });
		EventManager.AddEventListener("conway-shot", delegate{ StartCoroutine(ConwayWhiskeyShot()); } );
		EventManager.AddEventListener("end-scene", EndScene);
		EventManager.AddEventListener("unhaunt-mouse", OnUnhauntMouse);
		EventManager.AddEventListener("shuttle-passengers-dismounted", OnShuttlePassengersDismounted);

		drinkActor.suppress = true;
		
		// Delay one frame
		StartCoroutine(TimeUtils.DelayOneFrame(delegate {
			if(GameStateManager.main.CheckCondition("distillery-shuttle-waypoint=Parked")) {
				OnShuttlePassengersDismounted();
			}
		}));
	}
	
	public void LoadSounds() {
		insideSound = AudioEventManager.main.GetClip("inside");
		peripherySound = AudioEventManager.main.GetClip("periphery");
		endingSound = AudioEventManager.main.GetClip("drink-music");
	}
	
	// Update is called once per frame
	public void Update () {		
		if(endingHasStarted) {
			if(doFadeOut) {
				// At 0.0133333 per second, the fade takes about 75 seconds to go from 0 to 1.
				fadeOutTime = Mathf.MoveTowards(fadeOutTime, 1.0f, Time.deltaTime * 0.0133333f);
			}
		
			// Eases from 1 toward 0 as fadeOutTime rises. It multiplies both altar light
			// intensities below.
			float fadeOutCurve = Lerp.EaseInOut(1.0f, 0.0f, fadeOutTime, 0.0f, 0.75f);
			
			// Reapplied every frame so the Doolittle camera actor keeps aiming at the altar hint
			// for the whole ending.
			DistilleryCameraRig.main.doolittleActor.hintOverride = altarCameraHint.transform;

			// AccelerateTowards carries endingTimeVelocity between frames, which is why the
			// velocity is kept in a field.
			endingTime = Maths.AccelerateTowards(endingTime, 1.0f, ref endingTimeVelocity, 0.25f, 0.025f);
			// Zooms the field of view from 4 to 2 as endingTime rises, then eases it back toward 4
			// as fadeOutTime rises.
			endingControl.fieldOfView = Mathf.Lerp(4.0f, 2.0f, endingTime);
			endingControl.fieldOfView = Lerp.EaseInOut(endingControl.fieldOfView, 4.0f, fadeOutTime, 0.2f, 0.8f);

			// Main light
			DistilleryStaging.main.mainLight.intensity = Lerp.EaseOut(mainLightIntensity, 0.0f, endingTime, 0.0f, 0.75f);

			// Halo factor
			Shader.SetGlobalFloat("_DistilleryHalo", Mathf.Lerp(0.0f, haloFactor, endingTime));
			
			// Altar lights
			altarLight.intensity = Lerp.EaseOut(0.0f, altarLightIntensity, endingTime, 0.0f, 0.75f) * Mathf.Lerp(0.5f, 1.0f, lightNoise.Cubic(Time.time * lightSpeed));
			// The noise term makes the altar light flicker between half and full of its eased
			// value before the fade-out scaling.
			altarLight.intensity *= fadeOutCurve;
						
			altarLightAmbient.intensity = Lerp.EaseIn(0.0f, altarLightAmbientIntensity, endingTime, 0.75f, 0.25f);
			altarLightAmbient.intensity *= fadeOutCurve;
			
			// Glow
			endingGlow.renderer.material.SetFloat("_Albedo", Lerp.EaseInOut(0.0f, 1.0f, endingTime, 0.5f, 0.5f) * Lerp.EaseInOut(1.0f, 0.0f, fadeOutTime, 0.5f, 0.5f));
			
			// The geometry swap happens once, on the first frame endingTime reaches 0.75;
			// sceneSwitched prevents repeats.
			if(endingTime >= 0.75f && !sceneSwitched) {
				sceneSwitched = true;
				
				pew.SetActive(false);
				cave.SetActive(false);
				wall.SetActive(false);
				distillation.SetActive(false);
				miscStructures.SetActive(false);
				ending.SetActive(true);
			}
			
			// Scroll UV
			endingGlow.renderer.material.mainTextureOffset = new Vector2(Time.time * glowSpeed, 0.0f);
			
			// Fade audio
			endingSound.SetVolume(endingTime + fadeOutTime);
			
			// The drink music above takes the sum of both timers, for example 1.5 at endingTime 1
			// and fadeOutTime 0.5. The ambience is scaled by 1 - endingTime from its starting
			// volume, and is skipped once its clips are released.
			if(insideSound != null) {
				insideSound.SetVolume((1.0f - endingTime) * baseInsideVolume);
				peripherySound.SetVolume((1.0f - endingTime) * basePeripheryVolume);
			}
			
			// When endingTime first equals exactly 1, the inside and periphery clips are removed
			// once, and the null check above stops further volume calls.
			if(endingTime == 1.0f && insideSound != null) {
				insideSound = null;
				peripherySound = null;
				
				AudioEventManager.main.RemoveClip("inside");
				AudioEventManager.main.RemoveClip("periphery");
			}
		}
		
		// Drink animation
		if(shotAnim.enabled) {
			// shotTime advances at 0.12 per second, about 8.3 seconds in all. The two eased
			// factors raise the shot's weight near the start and lower it near the end.
			shotTime = Mathf.MoveTowards(shotTime, 1.0f, Time.deltaTime * 0.12f);
			
			float shotWeight = Lerp.EaseInOut(0.0f, 1.0f, shotTime, 0.0f, 0.1f);
			shotWeight *= Lerp.EaseInOut(1.0f, 0.0f, shotTime, 0.9f, 0.1f);
			
			shotAnim.weight = shotWeight;
		}
	}
	
	/// <summary>
	/// Setting endingHasStarted is what switches on the ending timeline in Update.
	/// </summary>
	public void Begin() {
		endingTime = 0.0f;
		endingHasStarted = true;
		
		// This captured value is the level Update fades the main light down from.
		mainLightIntensity = DistilleryStaging.main.mainLight.intensity;
		
		doolittle.SetMobility(0.0f);
		
		edgeCameraHint.SetActive(false);
		DistilleryCameraRig.main.doolittleActor.hintOverride = altarCameraHint.transform;
		
		CameraRig.main.Blend("Ending", 1.0f);
		
		endingGlow.renderer.enabled = true;
		
		endingObstacles.SetActive(true);
		controlRoomTrigger.SetActive(false);
		endingTrigger.SetActive(true);
		
		shannon.ClearFollow();
		conway.ClearFollow();
		shannon.ClearMove();
		conway.ClearMove();
		
		shannon.MoveTo(shannonStandInitial);
		conway.MoveTo(conwayStandInitial);
		
		doolittle.agent.SetDestination(doolittleStandInitial.position);

		Marker.main.Lock();

		LoadSounds();
		// LoadSounds must run before these reads. The stored volumes are the full levels that
		// Update scales by 1 - endingTime.
		baseInsideVolume = insideSound.volume;
		basePeripheryVolume = peripherySound.volume;
		
		EventManager.TriggerEvent("disable-degauss");
		EventManager.TriggerEvent("disable-tour-blocking");
		
		poiAddingMachine.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Staggers the moves to the final marks: Shannon at once, Conway after 2 seconds, Doolittle
	/// after 4.
	/// </summary>
	public void Blocking() {
		Marker.main.Lock();
		
		shannon.ClearMove();
		conway.ClearMove();
		
		shannon.MoveTo(shannonStand);
		
		StartCoroutine(TimeUtils.Delay(delegate {
			conway.MoveTo(conwayStand);
		}, 2.0f));
		
		StartCoroutine(TimeUtils.Delay(delegate {
			doolittle.MoveTo(doolittleStand);
		}, 4.0f));
	}
	
	public IEnumerator ConwayWhiskeyShot() {
		// Layer 100 puts the shot above Conway's other animations. The weight starts at 0 and
		// shotTime is reset, so Update blends the shot in from nothing.
		shotAnim.layer = 100;
		shotAnim.weight = 0.0f;
		
		conway.animation.Play("ConwayWhiskeyShot");
		shotTime = 0.0f;
		
		// The drank flag and the after-drink conversation follow 3 seconds after the shot starts.
		yield return new WaitForSeconds(3.0f);
		
		GameStateManager.main.SetGameVar("distillery-conway-drank", "true");
		
		DialogManager.LoadAndStartConversation(afterDrinkConversation, DialogManager.main.defaultScreenSpacePosition, 0, true, true);
	}
	
	/// <summary>
	/// Re-enables the drink actor, waits 4 seconds and, unless the fade-out has begun, steers the
	/// cursor to the first icon of the actor's modal so it can be clicked.
	/// </summary>
	IEnumerator OnReadyToDrink() {
		Marker.main.Lock();
		
		Actor.suppressAll = false;
		drinkActor.suppress = false;
		drinkActor.SetDirty();			
		
		yield return new WaitForSeconds(4.0f);
		
		if(!doFadeOut) {
			// The target is the icon's viewport position plus its GUILine screen offset, so the
			// haunted cursor lands on the drawn icon.
			Vector3 offset = (Vector3)drinkActor.modal.icons[0].gameObject.GetComponent<GUILine>().screenOffset;
			Vector3 target = Camera.main.WorldToViewportPoint(drinkActor.modal.icons[0].gameObject.transform.position) + offset;
			Cursor.main.HauntMouse(target, 0.01f, delegate {
				StartCoroutine(ClickOnDrinkAction());
			});
		}
	}
	
	IEnumerator ClickOnDrinkAction() {
		yield return new WaitForSeconds(0.5f);
		
		// The click is sent only if the cursor is still haunted half a second later, and then the
		// haunt flag is cleared.
		if(Cursor.main.haunted) {
			InputManager.main.ClickMouse();
			Cursor.main.haunted = false;
		}
	}
	
	void EndScene() {
		GameStateManager.main.SetGameVar("distillery-scene-completed", "true");
		
		EventManager.TriggerEvent("disable-cursor");
		
		// The scene change comes 8 seconds after the completion flag is saved and the cursor is
		// disabled.
		StartCoroutine(TimeUtils.Delay(delegate {
			SceneChangeManager.main.TravelToScene("BureauActThree", false, false, true);
		}, 8.0f));
	}
	
	void OnEndTourEndConversation() {
		EventManager.TriggerEvent("disable-save");
		endingAllowed = true;
	}
	
	/// <summary>
	/// Nothing happens until endingAllowed is set. After that, a Player-tagged collider starts the
	/// ending, and Shannon or Conway entering are frozen in place.
	/// </summary>
	public void OnTriggerEnter(Collider other) {
		if(endingAllowed) {
			if(other.tag == "Player") {
				Begin();
			}
		
			if(other.gameObject.name == "Shannon") { 
				other.GetComponent<CharacterManager>().SetMobility(0.0f);
			}
			if(other.gameObject.name == "Conway") { 
				other.GetComponent<CharacterManager>().SetMobility(0.0f);
			}
		}
	}
	
	public void OnUnhauntMouse() {
		doFadeOut = true;
	}
	
	/// <summary>
	/// Runs from the dismount event and from the deferred check in Start. The end-tour talk is
	/// triggered only outside the shuttle-only area, when the combined truck-sequence and tour
	/// condition holds.
	/// </summary>
	void OnShuttlePassengersDismounted() {
		if(
			!DistilleryShuttle.main.shuttleOnlyArea &&
			GameStateManager.main.CheckCondition("distillery-completed-truck-sequence+!distillery-tour-completed")
		) {
			endTourActor.Trigger("Talk");
			DistilleryShuttle.main.enableHeadlights = false;
		}
	}
}
