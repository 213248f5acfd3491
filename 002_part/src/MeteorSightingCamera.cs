/*
 * Plays the slow camera clip (speed 0.02) on begin-meteor-event; OnEnterMeteor raises
 * enter-meteor, which starts the meteor fall.
 */
using UnityEngine;

public class MeteorSightingCamera : MonoBehaviour
{
    public void Start()
    {
        base.animation["MeteorSightingCamera"].speed = 0.02f;
        EventManager.AddEventListener("begin-meteor-event", OnBeginMeteorEvent);
    }

    public void OnEnterMeteor()
    {
        EventManager.TriggerEvent("enter-meteor");
    }

    public void OnBeginMeteorEvent()
    {
        base.animation.Play("MeteorSightingCamera");
    }
}
