/*
 * Crossfades two looping road-noise clips and drives two looping engine clips from the truck's
 * speed. Start begins all four loops through AudioManager and subscribes to road-type events that
 * choose which road loop targets full volume. Update eases every clip toward its target each
 * frame. baseTargetVolume is a shared gain that the fade-out and restore events switch between 0
 * and 1, and it scales both road and engine targets. engineVolumeAdjustment is written by other
 * code, such as the radio tuner while a station plays, and scales the driving engine output.
 */
using UnityEngine;

/*
 * Controls the audio loops in the roadmap puzzle - the background road noise (busy highway or country road) and the truck engine.
 */
public class OverworldSounds : MonoBehaviour {

  public static OverworldSounds main;

  public AudioClip busyHighwaySound;
	public AudioClip countryRoadSound;

  public AudioClip engineDrivingSound;
  public AudioClip engineIdleSound;

	private PlayingSound busyHighwayPlayer;
	private PlayingSound countryRoadPlayer;

  private PlayingSound engineDrivingPlayer;
  private PlayingSound engineIdlePlayer;

  /// <summary>
  /// Highway targets 1 and country road targets 0, so before any road event the highway noise fades
  /// in from silence.
  /// </summary>
  private float busyHighwayPlayerTargetVolume = 1;
	private float countryRoadPlayerTargetVolume;

  private float engineTargetVolume;
  private float engineIdleTargetVolume;
  private float engineTargetPitch;

  private float baseTargetVolume = 1f;

  [HideInInspector]
  public float engineVolumeAdjustment = 1f;
  
  /// <summary>
  /// Remembered so that restore-road-sounds brings back only the loop chosen by the last road
  /// event.
  /// </summary>
  private OverworldBackgroundSound currentActiveRoadSound;

  void Awake() {
    main = this;
  }
  
  // Use this for initialization
  void Start() {
    engineVolumeAdjustment = 1f;

    this.busyHighwayPlayer = AudioManager.PlayClip(busyHighwaySound, true, 0f);
		this.countryRoadPlayer = AudioManager.PlayClip(countryRoadSound, true, 0f);

    this.engineDrivingPlayer = AudioManager.PlayClip(engineDrivingSound, true, 1f);
    this.engineIdlePlayer = AudioManager.PlayClip(engineIdleSound, true, 1f);

    // The engine targets are still zero at this point, so both engine loops start silent with the
    // driving pitch at 0.
    this.engineIdlePlayer.Volume = this.engineIdleTargetVolume;

    this.engineDrivingPlayer.Volume = this.engineTargetVolume;
    this.engineDrivingPlayer.Pitch = this.engineTargetPitch;
        
    EventManager.AddEventListener("overworld-busy-highway", delegate() {
      this.busyHighwayPlayerTargetVolume = baseTargetVolume;
      this.countryRoadPlayerTargetVolume = 0f;
      currentActiveRoadSound = OverworldBackgroundSound.BusyHighway;
    });

    EventManager.AddEventListener("overworld-country-road", delegate() {
      this.busyHighwayPlayerTargetVolume = 0f;
      this.countryRoadPlayerTargetVolume = baseTargetVolume;
      currentActiveRoadSound = OverworldBackgroundSound.CountryRoad;
    });

    EventManager.AddEventListener("fade-out-road-sounds", delegate() {
      this.baseTargetVolume = 0f;
      // Both road targets go to zero and stay there until restore-road-sounds, even if road events
      // fire in between.
      this.countryRoadPlayerTargetVolume = this.busyHighwayPlayerTargetVolume = this.baseTargetVolume;
    });

    EventManager.AddEventListener("restore-road-sounds", delegate() {
      this.baseTargetVolume = 1f;
      if(currentActiveRoadSound == OverworldBackgroundSound.CountryRoad) {
        this.countryRoadPlayerTargetVolume = this.baseTargetVolume;
      } else {
        this.busyHighwayPlayerTargetVolume = this.baseTargetVolume;
      }
      });

  }

  // Update is called once per frame
  void Update() {
		// Using Time.deltaTime as the Lerp factor closes a fraction of the remaining gap each
		// frame, about 1.7% at 60 frames a second, giving a gradual fade.
		busyHighwayPlayer.Volume = Mathf.Lerp(busyHighwayPlayer.Volume, busyHighwayPlayerTargetVolume, Time.deltaTime);
		countryRoadPlayer.Volume = Mathf.Lerp(countryRoadPlayer.Volume, countryRoadPlayerTargetVolume, Time.deltaTime);

    float speed = OverworldTruck.main.agent.velocity.magnitude;
    this.engineTargetPitch = speed;
    // Example at speed 1: pitch 1, driving volume 0.07, and idle volume 0.12 - 0.14 = -0.02. The
    // idle target reaches zero at a speed of about 0.86.
    this.engineTargetVolume = speed * 0.07f * this.baseTargetVolume;

    this.engineIdleTargetVolume = (0.12f - (this.engineTargetVolume * 2)) * this.baseTargetVolume;

    float speedConstant = 2f;

    this.engineDrivingPlayer.Pitch = Mathf.Lerp(this.engineDrivingPlayer.Pitch, this.engineTargetPitch, Time.deltaTime * speedConstant);
    // The adjustment multiplies the smoothed value, and that product becomes next frame's starting
    // volume.
    this.engineDrivingPlayer.Volume = Mathf.Lerp(this.engineDrivingPlayer.Volume, this.engineTargetVolume, Time.deltaTime * speedConstant) * engineVolumeAdjustment;

    this.engineIdlePlayer.Volume = Mathf.Lerp(this.engineIdlePlayer.Volume, this.engineIdleTargetVolume, Time.deltaTime);
	}
}
