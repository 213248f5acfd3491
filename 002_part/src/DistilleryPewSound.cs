/*
 * Plays a looping engine sound whose pitch and volume follow the pew's speed, plus one-shot
 * startup and shutdown clips at Conway's stand on the pew's start and stop events.
 */
using UnityEngine;

public class DistilleryPewSound : MonoBehaviour {
  public AudioClip startup;
  public AudioClip shutdown;
  
  protected float engine = 0.0f;
  protected float engineVelocity = 0.0f;

  public void Start() {
    EventManager.AddEventListener("pew-started", OnPewStarted, false);
    EventManager.AddEventListener("pew-stopped", OnPewStopped, false);
  }
  
  public void LateUpdate() {
    // get the current engine level
    float target = Mathf.Abs(DistilleryPew.main.elevationVelocity / 2.0f);
    
    // The target level is half the absolute elevation velocity, e.g. -1 gives 0.5, and it is
    // smoothed over about a quarter second.
    engine = Mathf.SmoothDamp(engine, target, ref engineVelocity, 0.25f);
    
    // Pitch runs from 0.5 at rest to 1.0 at full engine level.
    audio.pitch = Mathf.Lerp(0.5f, 1.0f, engine);
    audio.volume = Lerp.EaseInOut(0.0f, 0.5f, engine, 0.0f, 0.05f);
    
    // Stops at exactly zero volume and restarts from the beginning when the volume rises again.
    if (audio.volume == 0.0f) {
      audio.Stop();
    }
    if (audio.volume > 0.0f) {
      if (!audio.isPlaying) {
        audio.time = 0.0f;
        audio.Play();
      }
    }
  }
  
  public void OnPewStarted() {
    // play startup clip
    AudioSource.PlayClipAtPoint(startup, DistilleryPew.main.conwayStand.position, 0.5f);
  }
  
  public void OnPewStopped() {
    // play shutdown clip
    AudioSource.PlayClipAtPoint(shutdown, DistilleryPew.main.conwayStand.position, 0.5f);
  }
}
