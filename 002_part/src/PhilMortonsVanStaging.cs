/*
 * On scene start, slows Phil's idle animation to quarter speed and records that the van was seen.
 */
using UnityEngine;

public class PhilMortonsVanStaging : MonoBehaviour {

  public Transform phil;
  
  public void Start() {
    phil.GetComponent<Animation>()["PhilMortonsVanPhilIdle"].speed = 0.25f;
    GameStateManager.main.SetGameVar("underworld-saw-phil-mortons-van", "true");
  }
}
