/*
 * Makes a TV screen flicker. Update multiplies a fast flicker noise, a slow flutter noise and a
 * scene brightness into the material's _Albedo. The CutScene coroutine swaps the scene brightness
 * at random every 1 or 2 seconds. Turning the TV off stops both and leaves the screen dim at 0.1.
 */
using UnityEngine;
using System.Collections;

public class DistilleryTvFlicker : MonoBehaviour
{
    protected Noise1 flicker;
    protected Noise1 flutter;
    protected float sceneLuminance;
    protected float[] luminances;

    public bool tvOn = true;

    public void Start()
    {
        flicker = new Noise1(2);
        flicker.samples[0] = 0f;
        flicker.samples[1] = 1f;
        flutter = new Noise1(32);
        luminances = new float[3];
        luminances[0] = 0.5f;
        luminances[1] = 0.75f;
        luminances[2] = 1f;
        StartCoroutine(CutScene());
    }

    public void Update()
    {
        if (tvOn)
        {
            float flickVal = flicker.Linear(Time.time * 25f);
            float flutVal = flutter.Linear(Time.time * 0.1f);
            // Mathf.Lerp clamps its input, so flicker scales brightness between 0.8 and 1 and
            // flutter between 0.6 and 1; both at their minimum give 0.48 of sceneLuminance.
            float val = Mathf.Lerp(0.8f, 1f, flickVal) * Mathf.Lerp(0.6f, 1f, flutVal) * sceneLuminance;
            renderer.material.SetFloat("_Albedo", val);
        }
    }

    public IEnumerator CutScene()
    {
        while (tvOn)
        {
            sceneLuminance = luminances[(int)(Random.value * 3f)];
            // Integer Random.Range excludes its maximum, so each scene lasts 1 or 2 seconds.
            yield return new WaitForSeconds(Random.Range(1, 3));
        }
        yield return null;
    }

    private void OnTvOff()
    {
        tvOn = false;
        renderer.material.SetFloat("_Albedo", 0.1f);
    }

    private void OnTvOn()
    {
        tvOn = true;
        StartCoroutine(CutScene());
    }
}
