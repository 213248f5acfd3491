/*
 * Runs the gas station scene's look and its dusk, night and basement clips on one Animation
 * component. Awake caches child transforms, the traffic, truck and Joseph components and three
 * noise sources. Start then reads game state to pick dusk or night, poses that clip at its end and
 * registers listeners for the breaker reset and the basement door. Each LateUpdate writes
 * noise-driven material floats for sky, trees, clouds, basement and glows. The On* methods read
 * the sign of a clip's speed to tell a forward run from a reversed one and pick the clip that
 * follows.
 */
using UnityEngine;

public class GasStation : MonoBehaviour {

	public static GasStation main;
	
	public bool debugSkipIntro;
	public bool debugNight;
	
	[HideInInspector]
	public float power;
	/// <summary>
	/// 1 normally and 2 after EntranceGlowFocus; it multiplies the damped entrance glow.
	/// </summary>
	protected float entranceGlowMultiplier = 1;

	public bool isDusk {
		get {
			// Dusk holds only during act one and until the circuit breaker has been reset;
			// any other act, or a reset breaker, gives night.
			return GameStateManager.main.currentAct != GameStateManager.Act.ActOne || GameStateManager.main.CheckCondition("reset-circuit-breaker") ? false : true;
		}
	}

	/// <summary>
	/// debugNight forces this true even during dusk, so isDusk and isNight can both be true at
	/// once.
	/// </summary>
	public bool isNight {
		get {
			return !isDusk || debugNight;
		}
	}

	/// <summary>
	/// noise1 and noise2 hold 1024 samples each; noise3 holds exactly two, set in Awake.
	/// </summary>
	protected Noise1 noise1, noise2, noise3;
	protected Transform underground, undergroundLights, undergroundLines, horsehead, neonsignLines;
	protected Transform entranceGlow;
	protected Transform duskSun, duskSunGlow, duskSky, duskTrees, duskClouds, nightTrees;
	protected Transform computerGlow;
	protected Transform tv, tvAntenna;
	protected Transform warpGlow;

	public void Awake() {
		if (!main) main = this;
		
		noise1 = new Noise1(1024);
		noise2 = new Noise1(1024);
		noise3 = new Noise1(2);
		// UpdateSun and UpdateComputerGlow sample noise3, so its only two samples are fixed to 0
		// and 1 here.
		noise3.samples[0] = 0;
		noise3.samples[1] = 1;
		
		underground = transform.Find("Underground");
		undergroundLights = transform.Find("UndergroundLights");
		undergroundLines = transform.Find("UndergroundLines");
		horsehead = transform.Find("Horsehead");
		neonsignLines = transform.Find("NeonsignLines");
		entranceGlow = transform.Find("EntranceGlow");
		duskSun = transform.Find("DuskSun");
		duskSunGlow = transform.Find("DuskSunGlow");
		duskSky = transform.Find("DuskSky");
		duskTrees = transform.Find("DuskTrees");
		duskClouds = transform.Find("DuskClouds");
		nightTrees = transform.Find("NightTrees");
		computerGlow = transform.Find("ComputerGlow");
		tv = transform.Find("Tv");
		tvAntenna = transform.Find("TvAntenna");
		warpGlow = transform.Find("WarpGlow");
		
		// These objects sit outside this hierarchy; if one is missing, GetComponent on a null
		// Transform throws here in Awake.
		traffic = transform.Find("/GasStationTraffic").GetComponent<GasStationTraffic>();
		truck = transform.Find("/GasStationTruck").GetComponent<GasStationTruck>();
		joseph = transform.Find("/GasStationJoseph").GetComponent<GasStationJoseph>();

		// The power clip goes on layer 1 so that playing the dusk or night clip on the default
		// layer does not stop it; the two blend instead.
		animation["GasStationPower"].layer = 1;
		
		// The multiplier starts at 0, so the computer stays dark until ComputerGlowOn.
		ComputerGlowOff();
	}
	
	public void Start() {
		if (GasStationConway.main != null) conwayLight = GasStationConway.main.GetComponentInChildren<Light>();
		
		debugSkipIntro = false;
		debugNight = false;

		if (debugSkipIntro) StartCoroutine(TimeUtils.DelayOneFrame(delegate() {
			EventManager.TriggerEvent("joseph-hands-light-to-conway");
			EventManager.TriggerEvent("scene-intro-animation-complete");

			InputManager.main.CurrentMouseState.CursorState = MouseCursorState.GameCursor;
			PauseMenu.main.defaultCursorState = MouseCursorState.GameCursor;
		}));

		// Night: cursor visible, truck finished, night clip posed at its end, power back on.
		if (isNight) {
			InputManager.main.CurrentMouseState.CursorState = MouseCursorState.GameCursor;
			PauseMenu.main.defaultCursorState = MouseCursorState.GameCursor;
			
			truck.End();
			
			// Setting normalizedTime to 1 before Play opens the scene in the clip's final pose
			// instead of running it.
			animation["GasStationNight"].normalizedTime = 1;
			animation.Play("GasStationNight");
			
			traffic.NightLighting();

			BarracadeOff();
			PowerOn();
			TvOff();
		} else {
			// The delay of one frame defers the event; saving stays off until the breaker reset
			// listener below turns it back on.
			StartCoroutine(TimeUtils.DelayOneFrame(delegate() {
				EventManager.TriggerEvent("disable-save");
			}));

			EventManager.AddEventListener("reset-circuit-breaker", delegate() {
				GameStateManager.main.SetGameVar("act-one-started", "true", true);
				EventManager.TriggerEvent("enable-save");
			}, false);

			InputManager.main.CurrentMouseState.CursorState = MouseCursorState.Hide;
			PauseMenu.main.defaultCursorState = MouseCursorState.Hide;
			
			if (debugSkipIntro) {
				truck.End();
			} else {
				GasStationCameraRig.main.SkyToSurface();
			}
			
			animation["GasStationDusk"].normalizedTime = 1;
			animation.Play("GasStationDusk");
			
			traffic.DuskLighting();
			
			BarracadeOn();
			
			// Actors stay silent through the intro; the intro-complete event or the breaker reset
			// lifts this.
			Actor.suppressAll = true;
			EventManager.AddEventListener("scene-intro-animation-complete", delegate() {
				Actor.suppressAll = false;
			}, false);
		}
		
		// Registered in both branches; it records the reset, puts Conway's lamp out and starts
		// PowerOn.
		EventManager.AddEventListener("reset-circuit-breaker", delegate() {
			GameStateManager.main.SetGameVar("reset-circuit-breaker", "true", true);
			
			if (GasStationConway.main != null) GasStationConway.main.LampOff();
			Actor.suppressAll = false;
			
			PowerOn();
		}, false);

		
		EventManager.AddEventListener("indicate-basement-door", delegate() {
			EntranceGlowOn();
		});
	}
	
	Light conwayLight;
	GasStationTraffic traffic;
	GasStationTruck truck;
	GasStationJoseph joseph;

	/// <summary>
	/// Order is fixed per frame: sky, trees, clouds, basement, entrance, computer; the warp glow
	/// renderer is forced off every frame.
	/// </summary>
	public void LateUpdate() {
		UpdateSun();
		UpdateTrees();
		UpdateClouds();
		UpdateBasementLighting();
		UpdateEntranceGlow();
		UpdateComputerGlow();			
		
		warpGlow.renderer.enabled = false;
	}
	
	/// <summary>
	/// Runs from 0 to 1 once and then stays at 1.
	/// </summary>
	float sunTime;
	
	protected void UpdateSun() {
		// At 0.005 per second the sun needs 200 seconds of play to set fully.
		sunTime = Mathf.MoveTowards(sunTime, 1, Time.deltaTime * 0.005f);
		
		// Example: at sunTime 0.5 the sun, glow and sky sit at y 8 and are scaled by 1.25.
		float sunPosY = Mathf.Lerp(16, 0, sunTime);
		// The noise3 term changes slowly and noise1's far more slowly; their scales 0.1 and 0.025
		// keep both as small wobbles around 1 - sunTime.
		float sunBrightness = (noise3.Cosine(Time.time*0.1f) * 2 - 1) * 0.1f;
		float sunBrightness2 = (noise1.Cosine(Time.time*0.005f) * 2 - 1) * 0.025f;
		
		duskSunGlow.renderer.material.SetFloat("_Albedo", 1-sunTime+sunBrightness+sunBrightness2);
		
		Vector3 pos;
		
		pos = duskSun.position;
		pos.y = sunPosY;
		duskSun.position = pos;
		
		pos = duskSunGlow.position;
		pos.y = sunPosY;
		duskSunGlow.position = pos;
		
		pos = duskSky.position;
		pos.y = sunPosY;
		duskSky.position = pos;
		
		Vector3 v = Vector3.one * (1 + sunTime * 0.5f);
		duskSun.localScale = v;
		duskSunGlow.localScale = v;
		duskSky.localScale = v;
	}
	
	protected void UpdateTrees() {
		// Both tree layers get the same offset so switching between dusk and night trees keeps
		// them aligned.
		float offset = noise1.Cosine(Time.time * 0.001f);
		duskTrees.renderer.material.SetFloat("_Offset", offset * 0.1f);
		nightTrees.renderer.material.SetFloat("_Offset", offset * 0.1f);
	}
	
	float cloudsTime;
	
	protected void UpdateClouds() {
		// At 0.001 per second the clouds need 1000 seconds to cross; at 500 seconds x is 0,
		// halfway from 100 to -100.
		cloudsTime = Mathf.MoveTowards(cloudsTime, 1, Time.deltaTime * 0.001f);
		
		Vector3 pos = duskClouds.position;
		pos.x = Mathf.Lerp(100, -100, cloudsTime);
		duskClouds.position = pos;
	}
	
	protected void UpdateBasementLighting() {
		// Clamp01 discards the negative half of the recentred noise1 value, so flicker is never
		// below 0 and, for noise in 0..1, stays between 0 and 0.2.
		float flicker = Mathf.Clamp01(noise1.Cosine(Time.time*0.001f)*2-1) * noise2.Linear(Time.time*0.1f) * 0.2f;
		
		// The base is read back from the material each frame, so the value written on the last
		// frame feeds this one.
		float emission = underground.renderer.material.GetFloat("_Emit") * power;
		underground.renderer.material.SetFloat("_Emit", emission - flicker);
		undergroundLines.renderer.material.SetFloat("_Emit", emission - flicker);
		// Example: emission 0.5 and flicker 0.1 give the lights an albedo of 1 - 0.4 = 0.6.
		undergroundLights.renderer.material.SetFloat("_Albedo", emission * 2 - flicker * 4);
		// The horsehead and neon lines only flicker while the night clip is enabled.
		if (animation["GasStationNight"].enabled) {
			horsehead.renderer.material.SetFloat("_Albedo", 1 - flicker *0.25f);
			neonsignLines.renderer.material.SetFloat("_Albedo", 1 - flicker);
		}
	}
	
	public void TvOn() {
		tv.renderer.enabled = true;
		tvAntenna.renderer.enabled = true;
	}
	
	public void TvOff() {
		tv.renderer.enabled = false;
		tvAntenna.renderer.enabled = false;
	}
	
	float computerGlowMultiplier;

	protected void UpdateComputerGlow() {
		// Time is sped up 16 times for a fast flicker, and the 0.25 factor caps the glow at a
		// quarter of the multiplier.
		float flicker = noise3.Linear(Time.time * 16);
		computerGlow.renderer.material.SetFloat("_Albedo", flicker * 0.25f * computerGlowMultiplier);
	}
	
	public void ComputerGlowOn() {
		computerGlowMultiplier = 1;
	}
	
	public void ComputerGlowOff() {
		computerGlowMultiplier = 0;
	}
	
	float entranceGlowTarget;
	float entranceGlowDamped;
	float entranceGlowVelocity;

	protected void UpdateEntranceGlow() {
		// SmoothDamp with a smooth time of 1 second eases the glow toward its target;
		// entranceGlowVelocity carries the rate between frames.
		entranceGlowDamped = Mathf.SmoothDamp(entranceGlowDamped, entranceGlowTarget, ref entranceGlowVelocity, 1);
		entranceGlow.renderer.material.SetFloat("_Albedo", entranceGlowDamped * entranceGlowMultiplier);
	}
	
	public void EntranceGlowOn() {
		// With EntranceGlowFocus the final albedo is 0.5 × 2 = 1.
		entranceGlowTarget = 0.5f;
	}
	
	public void EntranceGlowOff() {
		entranceGlowTarget = 0;
	}
	
	public void EntranceGlowFocus() {
		entranceGlowMultiplier = 2;
	}
	
	public void EntranceGlowBlur() {
		entranceGlowMultiplier = 1;
	}
	
	public void TruckEnter() {
		truck.Enter();
	}
	
	/// <summary>
	/// Only while the dusk clip runs: plays the dialog clip forward at half speed from its start;
	/// OnDialogEnd disables it once it finishes.
	/// </summary>
	public void DialogOn() {
		if (animation["GasStationDusk"].enabled) {
			animation["GasStationDialog"].enabled = true;
			animation["GasStationDialog"].speed = 0.5f;
			animation["GasStationDialog"].normalizedTime = 0;
			animation["GasStationDialog"].weight = 1;
		}
	}
	
	/// <summary>
	/// Runs the dialog clip backward from its end; OnDialogStart disables it when it gets back to
	/// the start.
	/// </summary>
	public void DialogOff() {
		if (animation["GasStationDusk"].enabled) {
			animation["GasStationDialog"].enabled = true;
			animation["GasStationDialog"].speed = -0.5f;
			animation["GasStationDialog"].normalizedTime = 1;
			animation["GasStationDialog"].weight = 1;
		}
	}

	/// <summary>
	/// At speed 0.2 the power clip takes five times its length; PowerOff rewinds at -2, ten times
	/// faster.
	/// </summary>
	public void PowerOn() {
		animation["GasStationPower"].enabled = true;
		animation["GasStationPower"].speed = 0.2f;
		animation["GasStationPower"].normalizedTime = 0;
		animation["GasStationPower"].weight = 1;
	}

	public void PowerOff() {
		animation["GasStationPower"].enabled = true;
		animation["GasStationPower"].speed = -2;
		animation["GasStationPower"].normalizedTime = 1;
		animation["GasStationPower"].weight = 1;
	}
	
	public void BarracadeOn() {
	}
	
	public void BarracadeOff() {
	}
	
	/// <summary>
	/// The surface state is read from isNight at call time, so a reset breaker changes which
	/// basement clip runs.
	/// </summary>
	public void ToBasement() {
		if (isNight) {
			NightToBasement();
		} else {
			DuskToBasement();
		}
	}
	
	public void ToSurface() {
		if (isNight) {
			BasementToNight();
		} else {
			BasementToDusk();
		}
	}

	/// <summary>
	/// animation.Stop halts every clip, the power and dialog layers included, before the basement
	/// clip starts from its beginning.
	/// </summary>
	protected void DuskToBasement() {
		animation.Stop();
		animation["GasStationDuskBasement"].speed = 0.2f;
		animation["GasStationDuskBasement"].normalizedTime = 0;
		animation.Play("GasStationDuskBasement");

		GasStationCameraRig.main.SurfaceToBasement();
	}

	protected void NightToBasement() {
		animation.Stop();
		animation["GasStationNightBasement"].speed = 0.2f;
		animation["GasStationNightBasement"].normalizedTime = 0;
		animation.Play("GasStationNightBasement");

		GasStationCameraRig.main.SurfaceToBasement();
	}
	
	/// <summary>
	/// Plays the same basement clip in reverse from its end; OnDuskBasementStart hands over to the
	/// dusk clip when it arrives.
	/// </summary>
	protected void BasementToDusk() {
		animation.Stop();
		animation["GasStationDuskBasement"].speed = -0.2f;
		animation["GasStationDuskBasement"].normalizedTime = 1;
		animation.Play("GasStationDuskBasement");

		GasStationCameraRig.main.BasementToSurface();
	}
	
	protected void BasementToNight() {
		animation.Stop();
		animation["GasStationNightBasement"].speed = -0.2f;
		animation["GasStationNightBasement"].normalizedTime = 1;
		animation.Play("GasStationNightBasement");

		GasStationCameraRig.main.BasementToSurface();
	}
	
	/// <summary>
	/// A reversed run reaching the start returns to the dusk clip; a forward start does nothing.
	/// </summary>
	public void OnDuskBasementStart() {
		if (animation["GasStationDuskBasement"].speed < 0) {
			animation.Stop();
			animation.Play("GasStationDusk");
		}
	
	}
	
	/// <summary>
	/// Positive speed means the basement was reached, so the basement clip takes over; otherwise
	/// the dusk traffic lighting is set again.
	/// </summary>
	public void OnDuskBasementEnd() {
		if (animation["GasStationDuskBasement"].speed > 0) {
			animation.Stop();
			animation.Play("GasStationBasement");
		} else {
			traffic.DuskLighting();
		}
	}
	
	public void OnNightBasementStart() {
		if (animation["GasStationNightBasement"].speed < 0) {
			animation.Stop();
			animation.Play("GasStationNight");
		}
	}
	
	public void OnNightBasementEnd() {
		if (animation["GasStationNightBasement"].speed > 0) {
			animation.Stop();
			animation.Play("GasStationBasement");
		} else {
			traffic.NightLighting();
		}
	}

	public void OnDialogStart() {
		if (animation["GasStationDialog"].speed < 0) {
			animation["GasStationDialog"].enabled = false;
		}
	}
	
	public void OnDialogEnd() {
		if (animation["GasStationDialog"].speed > 0) {
			animation["GasStationDialog"].enabled = false;
		}
	}
	
	public void OnPowerStart() {
		if (animation["GasStationPower"].speed < 0) {
			animation["GasStationPower"].enabled = false;
		}
	}
	
	public void OnPowerEnd() {
		if (animation["GasStationPower"].speed > 0) {
			animation["GasStationPower"].enabled = false;
		}
	}
	
	/// <summary>
	/// At dusk Conway's lamp comes back on only if Joseph has handed it over.
	/// </summary>
	public void OnBasement() {
		Marker.main.Unlock();
		if (isDusk) {
			if (joseph.lightGiven && GasStationConway.main != null) GasStationConway.main.LampOn();
		}
		EntranceGlowOn();
	}
	
	public void OnDusk() {
		Marker.main.Unlock();
		EntranceGlowOn();
	}
	
	public void OnNight() {
		Marker.main.Unlock();
		EntranceGlowOn();
	}

	/// <summary>
	/// Sets met-joseph, skips the intro, repeats the dusk setup from Start, then warps to the
	/// basement with the lamp action shown and Conway's lamp lit.
	/// </summary>
	public void SkipToBasement() {
		GameStateManager.main.SetGameVar("met-joseph", "true", true);

		StartCoroutine(TimeUtils.DelayOneFrame(delegate() {
			EventManager.TriggerEvent("joseph-hands-light-to-conway");
			EventManager.TriggerEvent("scene-intro-animation-complete");
		}));

		truck.End();
		
		animation["GasStationDusk"].normalizedTime = 1;
		animation.Play("GasStationDusk");
		
		traffic.DuskLighting();
		
		BarracadeOn();
		
		transform.Find("/ActorEntrance").GetComponent<GasStationStaircaseAction>().TestWarpToBasement();
		GasStationLampAction lampAction = transform.Find("/LampAction").GetComponent<GasStationLampAction>();
		lampAction.rendererEnabled = true;
		lampAction.enabled = true;
		if (GasStationConway.main != null) GasStationConway.main.LampOn();
	}

}
