/*
 * Drives the portal's lighting each frame. The outside and inside lights blend by the player's x
 * position, a global fade is set through lightMultiplierTarget, and the inside lights flicker.
 * Conway's lantern follows the audio level from ElkhornMinePortalPASounds in brightness, dimming
 * and colour. Start records the base intensities and albedo, and Update recomputes every value
 * from those bases rather than from the previous frame's result.
 */
using UnityEngine;

public class ElkhornMinePortalLights : MonoBehaviour {

    public Transform player;
    public Transform outside;
    public Light outsideLight;
    public Vector2 outsideInsideRange;
    public Light insideForegroundLight;
    public Light insideBackgroundLight;
    public CharacterLantern conwayLantern;
    public ElkhornMinePortalPASounds sounds;
    public float minRms;
    public float maxRms = 1;
    public Color lanternColorA;
    public Color lanternColorB;
    public float normalizedRms;

    [HideInInspector] public float lightMultiplier = 1;
    [HideInInspector] public float soundTime;
    [HideInInspector] public float lightMultiplierTime = 1;
    [HideInInspector] public float lightMultiplierTarget = 1;
    [HideInInspector] public float conwayLanternIntensity;
    [HideInInspector] public float conwayLanternTime;
    [HideInInspector] public float conwayLanternTarget;

    protected float outsideAlbedo;
    protected float outsideLightIntensity;
    protected float insideForegroundLightIntensity;
    protected float insideBackgroundLightIntensity;
    protected float dampedTime;
    protected float dampedTimeVelocity;
    protected Noise1 waver;
    protected Noise1 flicker;
    protected Noise1 flickerNoise;

    public void Start() {
        waver = new Noise1(32);
        flicker = new Noise1(2);
        flicker.samples[0] = 0;
        flicker.samples[1] = 1;
        flickerNoise = new Noise1(32);
        // Each of the 32 samples is zeroed with chance .75, so only about a quarter keep their
        // values and the flicker comes in bursts.
        for (int i = 0; i < 32; i++) {
            if (Random.value > .25f) {
                flickerNoise.samples[i] = 0;
            }
        }
        outsideAlbedo = outside.renderer.material.GetFloat("_Albedo");
        outsideLightIntensity = outsideLight.intensity;
        insideForegroundLightIntensity = insideForegroundLight.intensity;
        insideBackgroundLightIntensity = insideBackgroundLight.intensity;
        conwayLanternIntensity = conwayLantern.intensity;
    }

    public void Update() {
        // At 2 units per second, a full fade between 0 and 1 takes .5 seconds; the lantern below
        // follows the same rule.
        lightMultiplierTime = Mathf.MoveTowards(lightMultiplierTime, lightMultiplierTarget, Time.deltaTime * 2);
        lightMultiplier = Lerp.EaseOut(0, 1, lightMultiplierTime, 0, 1);
        conwayLanternTime = Mathf.MoveTowards(conwayLanternTime, conwayLanternTarget, Time.deltaTime * 2);
        conwayLantern.intensity = Lerp.EaseOut(0, conwayLanternIntensity, conwayLanternTime, 0, 1);
        // Maps the player's x into outsideInsideRange: with a range of (0, 10), x = 5 gives .5,
        // and values outside the range clamp to 0 or 1.
        float value = Mathf.Clamp01((player.position.x - outsideInsideRange.x) / (outsideInsideRange.y - outsideInsideRange.x));
        dampedTime = Mathf.SmoothDamp(dampedTime, value, ref dampedTimeVelocity, .5f);
        outside.renderer.material.SetFloat("_Albedo", outsideAlbedo * (1 - dampedTime) * lightMultiplier);
        outsideLight.intensity = outsideLightIntensity * (1 - dampedTime) * lightMultiplier;
        float multiplier = Lerp.Linear(0, 1, dampedTime, 0, .5f);
        insideForegroundLight.intensity = insideForegroundLightIntensity * multiplier * lightMultiplier;
        insideBackgroundLight.intensity = insideBackgroundLightIntensity * multiplier * lightMultiplier;
        // Intensities were just assigned from their bases, so subtracting the flicker here does
        // not accumulate across frames.
        insideForegroundLight.intensity -= 
            waver.Cosine(Time.time * .01f) * .2f + 
            flicker.Linear(Time.time * 10) * flickerNoise.Cosine(Time.time * .05f) * .1f;
        // The background light uses a time offset of 10, so the two lights do not flicker
        // together.
        insideBackgroundLight.intensity -= 
            waver.Cosine((Time.time + 10) * .01f) * .2f + 
            flicker.Linear((Time.time + 10) * 10) * flickerNoise.Cosine((Time.time + 10) * .05f) * .2f;
        // Not clamped. With minRms 0 and maxRms 1, rms .3 gives .3, which dims the lantern by
        // Lerp(1, .5, .3) = .85 and shifts its colour 30% toward lanternColorB.
        normalizedRms = (sounds.rms - minRms) / (maxRms - minRms);
        soundTime += normalizedRms * Time.deltaTime;
        // This multiplies the value assigned earlier in this frame, so it does not compound.
        // soundTime only grows here, and once it reaches .1 the second factor stays at .75.
        conwayLantern.intensity *= Mathf.Lerp(1, .5f, normalizedRms) * Mathf.Lerp(1, .75f, soundTime * 10);
        conwayLantern.color = Color.Lerp(lanternColorA, lanternColorB, normalizedRms);
    }

}
