/*
 * Emits sparks from the tram contact point. The Start coroutine checks every .5 to 2 seconds and
 * sparks only while the tram moves faster than .05. Each spark resets the light intensity, fires
 * an event, plays a sound with varied pitch and emits particles.
 */
using UnityEngine;

public class ElkhornMineTramSparkEmitter : LineParticleSystem {

    public Transform contact;
    public Transform sparkGlow;
    public Light sparkLight;
    public AudioClip sparkSound;

    public ElkhornMineTram tramComponent;
    public ElkhornMineTramLight tramLightComponent;

    [HideInInspector] public float intensity;

    protected float sparkLightIntensity;

    // Initialization

    private System.Collections.IEnumerator Start() {
        intensity = sparkLightIntensity = sparkLight.intensity;
        sparkLight.intensity = 0;
        while (true) {
            float delay = Random.Range(.5f, 2);
            if (Mathf.Abs(tramComponent.velocity) > .05f) {
                DoSpark();
            }
            yield return new WaitForSeconds(delay);
        }
    }

    // Sparks

    private void DoSpark() {
        EventManager.TriggerEvent("elkhorn-mine-spark");
        intensity = sparkLightIntensity;
        PlayingSound playingSound = AudioManager.PlayClip(sparkSound, false, .5f);
        playingSound.Pitch += UnityEngine.Random.Range(-.25f, .5f);
        Emit();
    }

    // Update

    public override void Update() {

        // Decays at 2 per second, so an intensity of 1 fades out in .5 seconds.
        intensity = Mathf.MoveTowards(intensity, 0, Time.deltaTime * 2);

        transform.position = contact.position;
        // The light sits 3 units along the camera's forward from the contact point; the glow sits
        // .5 units back toward the camera and faces the camera's forward.
        sparkLight.transform.position = contact.position + Camera.main.transform.forward * 3;

        sparkGlow.transform.position = contact.position - Camera.main.transform.forward * .5f;
        sparkGlow.forward = Camera.main.transform.forward;

        // Scaled by 1 minus the tram light's normalizedIntensity, so the spark light fades out as
        // the tram light reaches full.
        sparkLight.intensity = intensity * (1 - tramLightComponent.normalizedIntensity);
        sparkGlow.renderer.material.SetFloat("_Albedo", intensity);

        base.Update();
    }

}
