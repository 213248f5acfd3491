/*
 * Simulates an AM radio dial. Each frame the target frequency moves by arrow-key tuning or by
 * automatic seeking, and the displayed frequency eases toward it. Each child station's volume is
 * set by how close the dial is to that station's frequency. Static from the AudioSources on this
 * object fills the gaps; only one of them sounds at a time, and which one changes with every 15
 * kHz of dial movement. Landing on a magic station starts a conversation, then a scene change
 * after enough driving, while lingering on other stations can fire a one-time hint conversation,
 * all blocked while the conversation and actor events hold interactionLock.
 */
using System.Collections.Generic;
using UnityEngine;

public class OverworldRadioTuner : MonoBehaviour {

  public static OverworldRadioTuner main;

  public float tuneSpeed = 15f;
  public float seekSpeed = 150f;

  /// <summary>
  /// Rate in kHz per second at which currentFrequency follows targetFrequency.
  /// </summary>
  public float tuneSmoothSpeed = 300f;

  /// <summary>
  /// While seeking, any seekable station within this many kHz of the displayed frequency stops the
  /// seek and snaps the dial onto it. Seek also uses four times this value as its initial jump.
  /// </summary>
  public float seekSnapDistance = 10f;

  /// <summary>
  /// Update clamps the target frequency to this range. Seeking is not stopped at either end; the
  /// target just stays pinned there.
  /// </summary>
  public float minFrequency = 531;
  public float maxFrequency = 1611;

  public bool doMagicRadioStationStuff;

  /// <summary>
  /// Seconds spent in range of any station, while unlocked, before the hint may fire. The timer is
  /// never reset, so time spent on different stations adds up.
  /// </summary>
  public float timeBeforeWrongStationHint = 10f;
  private float wrongStationHintTimer;

  private float timeSinceLastSeek;

  public TextAsset zeroStationConversation;
  public TextAsset wrongStationConversation;

  [HideInInspector]
  public bool muted = false;

  /// <summary>
  /// Cleared in Start by a game condition and again when the hint fires, so the hint plays at most
  /// once per scene load.
  /// </summary>
  private bool wrongStationHintAvailable = true;

  private int seekDirection = 1;
  private List<OverworldRadioStation> stations;
  private float currentFrequency;
  private float targetFrequency;
  private bool seeking;

  /// <summary>
  /// Every move of the displayed frequency by at least this many kHz since the last change advances
  /// which static source is audible.
  /// </summary>
  private float frequencyChangeThreshold = 15f;

  private float targetDeadAirVolume = 1f;
  /// <summary>
  /// 1 within two seconds of a seek and 0.25 otherwise, so static is loud while scanning and
  /// quieter once settled.
  /// </summary>
  private float deadAirScanningActivityModifier = 0.25f;

  [HideInInspector]
  public float radioMasterVolume = 1f;
  private float targetRadioMasterVolume = 1f;

  /// <summary>
  /// Each static source mapped to its inspector volume, which becomes its maximum once Awake zeroes
  /// the live volume.
  /// </summary>
  private Dictionary<AudioSource, float> deadAirSourcesAndVolumes; 
  /// <summary>
  /// Position, in the dictionary's enumeration order, of the only static source allowed to sound.
  /// </summary>
  private int deadAirSourceCounter;

  private float lastStoredFrequency = 0;

  private bool interactionLock;

  void Awake() {
    main = this;

    this.deadAirSourcesAndVolumes = new Dictionary<AudioSource, float>();

    // Volumes are recorded, then zeroed, so nothing sounds until Update fades the chosen source
    // in.
    AudioSource[] audioSources = GetComponents<AudioSource>();

    foreach(AudioSource audioSource in audioSources) {
      this.deadAirSourcesAndVolumes[audioSource] = audioSource.volume;
      audioSource.volume = 0f;
    }
  }

  void Start() {
    this.stations = new List<OverworldRadioStation>();
    foreach(OverworldRadioStation station in GetComponentsInChildren<OverworldRadioStation>()) {
      // Stations whose condition fails when the scene starts stay out of the list for the whole
      // scene.
      if(GameStateManager.main.CheckCondition(station.condition, true)) {
        this.stations.Add(station);
      }
    }
    
    AudioSource[] audioSources = GetComponents<AudioSource>();
    
    foreach(AudioSource audioSource in audioSources) {
      audioSource.Play();
    }

    // Starting at infinity means static plays at the reduced 0.25 level until the first seek.
    this.timeSinceLastSeek = float.PositiveInfinity;

    this.currentFrequency = this.minFrequency;
    this.targetFrequency = this.minFrequency;

    EventManager.AddEventListener("start-conversation", delegate() {
      interactionLock = true;
    });

    EventManager.AddEventListener("fade-out-radio", delegate() {
      this.targetRadioMasterVolume = 0f;
    });

    EventManager.AddEventListener("end-conversation", delegate() {
      this.targetRadioMasterVolume = 1f;
      interactionLock = false;
    });

    EventManager.AddEventListener("actor-lock", delegate() {
      interactionLock = true;
    });

    EventManager.AddEventListener("actor-release", delegate() {
      interactionLock = false;
    });

		// Undoes the suppression and marker lock set when the magic conversation began;
		// actor-release then clears interactionLock.
		EventManager.AddEventListener("end-magic-station-conversation", delegate() {
			didMagicConversation = true;
			Actor.suppressAll = false;
			Marker.main.Unlock();
			EventManager.TriggerEvent("actor-release");
		});
		EventManager.AddEventListener("end-station-hint-conversation", delegate() {
			Actor.suppressAll = false;
			Marker.main.Unlock();
			EventManager.TriggerEvent("actor-release");
		});

    // Once the zero station has been heard, the magic branch skips the conversation and goes
    // straight to counting drive distance.
    if(GameStateManager.main.CheckCondition("overworld-heard-zero-station")) {
      didMagicConversation = true;
    }

    if(GameStateManager.main.CheckCondition("!lower-depths-harry-gave-zero-directions")) {
      wrongStationHintAvailable = false;
    }

  }

  string GetDisplayFrequency() {
    return ((int)this.currentFrequency).ToString() + " kHz";
  }

  /// <summary>
  /// Odometer units to drive while tuned to the magic station, after its conversation, before
  /// travelling to the Barricade scene.
  /// </summary>
  public float magicStationDistanceToWarp = 15f;
  private float magicStationDriveDistance = 0f;
  private bool warping = false;
  private bool didMagicConversation = false;

  void Update() {
    
    if(this.seeking) {
      this.timeSinceLastSeek = 0f;

      // Seeking moves only the target, at 150 kHz per second by default. currentFrequency follows
      // below, capped at tuneSmoothSpeed.
      this.targetFrequency += this.seekSpeed * Time.deltaTime * this.seekDirection;


    } else {
      this.timeSinceLastSeek += Time.deltaTime;
      if(Input.GetKey(KeyCode.LeftArrow)) {
        Tune(-1);
      } else if(Input.GetKey(KeyCode.RightArrow)) {
        Tune(1);
      }

    }

    this.targetFrequency = Mathf.Clamp(this.targetFrequency, this.minFrequency, this.maxFrequency);
    this.currentFrequency = Mathf.MoveTowards(this.currentFrequency, this.targetFrequency, this.tuneSmoothSpeed * Time.deltaTime);

    bool inRange = false;
    bool magicStation = false;

    foreach(OverworldRadioStation station in this.stations) {
      float difference = Mathf.Abs(station.frequency - currentFrequency);

      if(difference <= station.bandwidth / 2) {
        // Example with bandwidth 20 and the dial 5 kHz off: 5 <= 10, so volume = (1 - 0.25)^4 ≈
        // 0.32. At the edge of range the value is still 0.5^4 ≈ 0.06 before it drops to 0.
        station.targetVolume = Mathf.Pow(1 - (difference / station.bandwidth), 4);
        inRange = true;

        // If station ranges overlap, the last matching station in the list sets the static level.
        this.targetDeadAirVolume = 1 - station.targetVolume;

        if(station.magic) {
          magicStation = true;
        }
      } else {
        station.targetVolume = 0;
      }

      // The snap test does not need the station to be in audible range, only within
      // seekSnapDistance.
      if(this.seeking && station.seekable && difference <= this.seekSnapDistance) {
        this.currentFrequency = this.targetFrequency = station.frequency;
        this.seeking = false;
      }

    }

    if(!inRange) {
      this.targetDeadAirVolume = 1;
    }

    if(inRange && !interactionLock) {
      // MoveTowards caps the timer at the threshold, so the exact equality test in the hint branch
      // can become true.
      this.wrongStationHintTimer = Mathf.MoveTowards(this.wrongStationHintTimer, this.timeBeforeWrongStationHint, Time.deltaTime);
    }

    // The engine loops are turned down whenever a station is audible or a seek is running.
    if(inRange || seeking) {
      if(OverworldSounds.main != null) {
        OverworldSounds.main.engineVolumeAdjustment = 0.9f;
      }

      if(UnderworldSounds.main != null) {
        UnderworldSounds.main.engineVolumeAdjustment = 0.6f;
      }

    } else {
      if(OverworldSounds.main != null) {
        OverworldSounds.main.engineVolumeAdjustment = 1f;
      }

      if(UnderworldSounds.main != null) {
        UnderworldSounds.main.engineVolumeAdjustment = 1f;
      }

    }

    if(doMagicRadioStationStuff && magicStation && !warping && !interactionLock) {

      if(!didMagicConversation) {
        EventManager.TriggerEvent("actor-lock");
        didMagicConversation = true;

        Actor.suppressAll = true;
        Marker.main.Lock();

        OverworldTruck.main.agent.Stop();
        DialogManager.LoadAndStartConversation(this.zeroStationConversation, new Vector3(0.5f, 0.75f, 0f));
      } else {
        // Distance accumulates only on frames where this branch runs. Any frame that reaches the
        // final else resets it to zero.
        this.magicStationDriveDistance += OverworldTruck.main.odometerThisFrame;
        if(this.magicStationDriveDistance >= this.magicStationDistanceToWarp) {
          warping = true;

          Marker.main.Lock();
          Actor.suppressAll = true;
          // warping stays true, so the scene change is scheduled only once and then runs after a
          // one-second delay.
          StartCoroutine(TimeUtils.Delay(delegate() {
            SceneChangeManager.main.TravelToScene("Barricade", false, false);
          }, 1f));
        }

      }

    } else if(doMagicRadioStationStuff && inRange && !magicStation && wrongStationHintAvailable && !didMagicConversation 
      && wrongStationHintTimer == timeBeforeWrongStationHint && !warping && !interactionLock) {

      EventManager.TriggerEvent("actor-lock");

      this.wrongStationHintAvailable = false;
      Actor.suppressAll = true;
      Marker.main.Lock();
      
      OverworldTruck.main.agent.Stop();
      DialogManager.LoadAndStartConversation(this.wrongStationConversation, new Vector3(0.5f, 0.75f, 0f));

    }else {
      this.magicStationDriveDistance = 0f;
    }

    if(this.timeSinceLastSeek >= 2) {
      this.deadAirScanningActivityModifier = 0.25f;
    } else {
      this.deadAirScanningActivityModifier = 1f;

    }

    OverworldRadioControls.main.number.text = GetDisplayFrequency();

    // Example: moving from 531 to 546 kHz passes the threshold. With three sources, the counter
    // cycles 0, 1, 2, 0.
    if(Mathf.Abs(this.currentFrequency - this.lastStoredFrequency) >= frequencyChangeThreshold) {
      this.lastStoredFrequency = this.currentFrequency;
      this.deadAirSourceCounter = (this.deadAirSourceCounter + 1) % this.deadAirSourcesAndVolumes.Count;

    }

    int index = 0;
    foreach(KeyValuePair<AudioSource, float> deadAirSourceAndVolume in this.deadAirSourcesAndVolumes) {
      AudioSource deadAirSource = deadAirSourceAndVolume.Key;
      float origVolume = deadAirSourceAndVolume.Value;

      float activity_gate;

      if(index == this.deadAirSourceCounter) {
        activity_gate = 1;
      } else {
        activity_gate = 0;
      }
      // Example: with no station, master volume 1 and an inspector volume of 0.5, the target is
      // 0.5 just after a seek and 0.125 otherwise. Volume moves at up to 32 units per second.
      deadAirSource.volume = Mathf.MoveTowards(deadAirSource.volume, activity_gate * this.targetDeadAirVolume * this.deadAirScanningActivityModifier * origVolume * this.radioMasterVolume, Time.deltaTime * 8f * 4);

      index++;
    }

    // Muting drops the volume instantly. Unmuting or a restore fades at 0.5 per second, so going
    // from 0 to 1 takes two seconds.
    if(muted) {
      radioMasterVolume = 0;
    } else {
      radioMasterVolume = Mathf.MoveTowards(radioMasterVolume, targetRadioMasterVolume, Time.deltaTime * 0.5f);
    }

  }

  /// <summary>
  /// Called once per frame while an arrow key is held, moving the target 15 kHz per second by
  /// default. Cancels any seek in progress.
  /// </summary>
  public void Tune(int direction) {
    this.seeking = false;
    this.targetFrequency += this.tuneSpeed * Time.deltaTime * direction;
  }

  /// <summary>
  /// The displayed frequency jumps 40 kHz by default while the target does not, so the dial eases
  /// back as the target advances. At 60 frames a second they meet about 13 kHz past a starting
  /// station, outside the snap distance, so the seek does not catch the station it began on.
  /// </summary>
  public void Seek(int direction) {

    this.seeking = true;
    this.seekDirection = direction;
    this.currentFrequency += direction * this.seekSnapDistance * 4;

  }
}
