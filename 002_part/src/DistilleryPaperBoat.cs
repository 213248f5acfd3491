/*
 * Spins the object slowly from its starting orientation and rocks the child boat with small
 * oscillations.
 */
using UnityEngine;

public class DistilleryPaperBoat : MonoBehaviour {
  public Transform boat;
  
  protected Vector3 initialEulers;
  
  public void Start() {
    initialEulers = transform.localEulerAngles;
  }

  public void Update() {
    transform.localEulerAngles = initialEulers + new Vector3(0.0f, Time.time * 10.0f, 0.0f);
    
    // X swings within ±2.5 degrees once every two seconds, and Y within ±5 degrees once a second.
    boat.transform.localEulerAngles = new Vector3(Mathf.Cos(Time.time * Mathf.PI) / 2.0f, 
                                                  Mathf.Sin(Time.time * Mathf.PI * 2.0f), 
                                                  0.0f) * 5.0f;
  }
}
