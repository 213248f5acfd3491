/*
 * Fades the reverb zone out as the pew rises, using the same eased curve as the pew's sound
 * crossfade.
 */
using UnityEngine;

public class DistilleryReverbZone : MonoBehaviour {
  protected AudioReverbZone reverbZone;
  
  protected float initialDecay;
  protected float initialRoom;
  protected float initialReverb;
  
  /// <summary>
  /// The starting settings are captured as the values used at the bottom.
  /// </summary>
  public void Start() {
    reverbZone = GetComponent<AudioReverbZone>();
    
    initialRoom = reverbZone.room;
    initialDecay = reverbZone.decayTime;
    initialReverb = reverbZone.reverbDelay;
  }

  public void LateUpdate() {
    float final = Lerp.EaseInOut(0.0f, 1.0f, DistilleryPew.main.elevationNormalized, 0.75f, 0.25f);
    // The zone switches off entirely once the pew reaches the top.
    reverbZone.enabled = DistilleryPew.main.elevationNormalized < 1.0f;
    reverbZone.decayTime = Mathf.Lerp(initialDecay, 0.0f, final);
    reverbZone.reverbDelay = Mathf.Lerp(initialReverb, 0.0f, final);
    reverbZone.room = (int)Mathf.Lerp(initialRoom, -10000.0f, final);
  }
}
