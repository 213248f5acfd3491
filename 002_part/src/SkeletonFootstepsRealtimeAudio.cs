/*
 * Sweeps an AudioLowPassFilter on the same object back and forth indefinitely. One coroutine moves
 * resonance Q between 1 and 2.5, and another moves the cutoff between 1200 and 3000 Hz, each
 * stepping once per frame at its own rate per second.
 */
using System.Collections;
using UnityEngine;

public class SkeletonFootstepsRealtimeAudio : MonoBehaviour
{
    AudioLowPassFilter filter;
    public float resonanceSpeed = 0.75f;
    public float cutoffSpeed = 25f;

    void Start() {
        filter = GetComponent<AudioLowPassFilter>();

        StartCoroutine(TweakResonance());
        StartCoroutine(TweakCutoff());
    }

    IEnumerator TweakResonance() {
        filter.lowpassResonaceQ = 1;

        while (true) {
            float targetResonance = 2.5f;

            while (filter.lowpassResonaceQ < targetResonance) {
                // MoveTowards never overshoots, so the loop ends exactly at the target. At 0.75
                // per second, one leg from 1 to 2.5 takes 2 s.
                filter.lowpassResonaceQ = Mathf.MoveTowards(filter.lowpassResonaceQ, targetResonance, Time.deltaTime * resonanceSpeed);
                yield return null;
            }

            targetResonance = 1;

            while (filter.lowpassResonaceQ > targetResonance) {
                filter.lowpassResonaceQ = Mathf.MoveTowards(filter.lowpassResonaceQ, targetResonance, Time.deltaTime * resonanceSpeed);
                yield return null;
            }
        }
    }

    IEnumerator TweakCutoff() {
        filter.cutoffFrequency = 1200;

        while (true) {
            float targetCutoff = 3000;

            while (filter.cutoffFrequency < targetCutoff) {
                // At 25 Hz per second, the 1800 Hz span takes 72 s each way, so the two sweeps do
                // not stay in step.
                filter.cutoffFrequency = Mathf.MoveTowards(filter.cutoffFrequency, targetCutoff, Time.deltaTime * cutoffSpeed);

                yield return null;
            }

            targetCutoff = 1200;

            while (filter.cutoffFrequency > targetCutoff) {
                filter.cutoffFrequency = Mathf.MoveTowards(filter.cutoffFrequency, targetCutoff, Time.deltaTime * cutoffSpeed);

                yield return null;
            }
        }
    }
}
