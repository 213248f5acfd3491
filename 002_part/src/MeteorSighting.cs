/*
 * Drives the sky during the meteor sighting. Start sets the fall animation to speed 0.05, poses
 * its first frame and stops it. It then listens for enter-meteor to play the fall, and for
 * pre-begin-meteor-event to raise begin-meteor-event three seconds later. Until OnFallEnd, the
 * meteor, glow and light flicker with noise. After it, the tail's _Meteor value drops by 0.1 per
 * second and meteor-crashed is raised. Update maps ambientIntensity onto _Albedo and _Emit of the
 * listed objects every frame.
 */
using System.Collections;
using UnityEngine;

public class MeteorSighting : MonoBehaviour
{
    /// <summary>
    /// Lerp clamps this to 0..1: 0 gives 0.4, 0.5 gives 0.7, 1 gives 1.
    /// </summary>
    public float ambientIntensity;
    public Transform[] ambientAlbedoObjects;
    public Transform[] ambientEmitObjects;
    public Transform tail;
    public Transform meteor;
    public Transform meteorGlow;
    public Light meteorLight;
    protected bool hasFallen;
    protected float tailMeteorProp;
    protected Noise1 flicker;
    private float baseGlowAlbedo;
    private float baseLightIntensity;

    public void Start()
    {
        flicker = new Noise1(32);
        baseGlowAlbedo = meteorGlow.renderer.material.GetFloat("_Albedo");
        baseLightIntensity = meteorLight.intensity;
        // Play, Sample and Stop pose the meteor at the fall's first frame without running the
        // clip.
        base.animation["MeteorSightingMeteorFall"].speed = 0.05f;
        base.animation.Play("MeteorSightingMeteorFall");
        base.animation.Sample();
        base.animation.Stop();
        EventManager.AddEventListener("enter-meteor", OnEnterMeteor);
        EventManager.AddEventListener("pre-begin-meteor-event", OnPreBeginMeteorEvent);
    }

    public void Update()
    {
        float intensity = Mathf.Lerp(0.4f, 1f, ambientIntensity);
        foreach (Transform albedoObject in ambientAlbedoObjects)
        {
            albedoObject.renderer.material.SetFloat("_Albedo", intensity);
        }
        foreach (Transform emitObject in ambientEmitObjects)
        {
            emitObject.renderer.material.SetFloat("_Emit", intensity);
        }
    }

    public void LateUpdate()
    {
        if (hasFallen)
        {
            // Starts at 0 and keeps falling with no floor, for example -0.5 after five seconds.
            tailMeteorProp -= Time.deltaTime * 0.1f;
            tail.renderer.material.SetFloat("_Meteor", tailMeteorProp);
            return;
        }
        float brightness = Mathf.Lerp(0.5f, 1f, flicker.Linear(Time.time * 0.5f));
        meteor.renderer.material.SetFloat("_Albedo", brightness);
        // Albedo and light are set each frame to their starting values scaled by a flicker from 0.5 to 1.
        meteorGlow.renderer.material.SetFloat("_Albedo", baseGlowAlbedo * brightness);
        meteorLight.intensity = baseLightIntensity * brightness;
    }

    public void OnFallStart()
    {
        hasFallen = false;
    }

    public void OnFallEnd()
    {
        // Clears the flicker; LateUpdate only updates the tail from now on.
        hasFallen = true;
        tailMeteorProp = 0f;
        EventManager.TriggerEvent("meteor-crashed");
    }

    public void OnEnterMeteor()
    {
        base.animation.Play("MeteorSightingMeteorFall");
    }

    public void OnPreBeginMeteorEvent()
    {
        StartCoroutine(WaitThreeSeconds());
    }

    /// <summary>
    /// Three seconds separate pre-begin-meteor-event from begin-meteor-event, which the camera and
    /// sound scripts listen for.
    /// </summary>
    public IEnumerator WaitThreeSeconds()
    {
        yield return new WaitForSeconds(3f);
        EventManager.TriggerEvent("begin-meteor-event");
    }
}
