/*
 * Plays the PA sound effects in response to named events and measures the overall audio level.
 * Most clips are wired generically to "portal-pa-sound-" plus their dictionary key.
 * breathThreeClip, collapseClip and deadAirLoop have their own handlers with looping or delayed
 * fades. Update writes the RMS of the listener output into rms each frame, and the other portal
 * components read it to animate speakers, shake and lights.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElkhornMinePortalPASounds : MonoBehaviour {

    public AudioClip deadAirLoop;
    public AudioClip tapMicrophoneClip;
    public AudioClip rubMicrophoneClip;
    public AudioClip clearThroatClip;
    public AudioClip scrapeCoinClip;
    public AudioClip knockOnTableClip;
    public AudioClip humClip;
    public AudioClip spitClip;
    public AudioClip whistleClip;
    public AudioClip blowClip;
    public AudioClip storyOneClip;
    public AudioClip storyTwoClip;
    public AudioClip storyThreeClip;
    public AudioClip breathOneClip;
    public AudioClip breathTwoClip;
    public AudioClip breathThreeClip;
    public AudioClip breathLoop;
    public AudioClip collapseClip;
    public float rms;
    public float baseClipVolume = .5f;

    public void Start() {
        Dictionary<string, AudioClip> library = new Dictionary<string, AudioClip>() {
            { "tapMicrophoneClip", tapMicrophoneClip },
            { "rubMicrophoneClip", rubMicrophoneClip },
            { "clearThroatClip", clearThroatClip },
            { "scrapeCoinClip", scrapeCoinClip },
            { "knockOnTableClip", knockOnTableClip },
            { "humClip", humClip },
            { "spitClip", spitClip },
            { "whistleClip", whistleClip },
            { "blowClip", blowClip },
            { "storyOneClip", storyOneClip },
            { "storyTwoClip", storyTwoClip },
            { "storyThreeClip", storyThreeClip },
            { "breathOneClip", breathOneClip },
            { "breathTwoClip", breathTwoClip },
        };
        foreach (KeyValuePair<string, AudioClip> pair in library) {
            // The key and clip are copied into loop-local variables, so each delegate captures its
            // own clip.
            string key = pair.Key;
            AudioClip value = pair.Value;
            EventManager.AddEventListener("portal-pa-sound-" + key, delegate {
                AudioManager.PlayClip(value, false, baseClipVolume);
            });
        }
        PlayingSound threeClipPlayer = null;
        // breathThreeClip loops; after 23 seconds it fades out over 4 seconds while breathLoop
        // starts looping in its place.
        EventManager.AddEventListener("portal-pa-sound-breathThreeClip", delegate {
            threeClipPlayer = AudioManager.PlayClip(breathThreeClip, true, baseClipVolume);
            StartCoroutine(TimeUtils.Delay(delegate {
                StartCoroutine(threeClipPlayer.FadeOut(4));
                AudioManager.PlayClip(breathLoop, true, baseClipVolume);
            }, 23));
        });
        EventManager.AddEventListener("elkhorn-mine-portal-collapse", delegate {
            AudioManager.PlayClip(collapseClip, false, baseClipVolume);
            // Two seconds after the collapse clip starts, the whole listener fades out over 5
            // seconds.
            StartCoroutine(TimeUtils.Delay(delegate {
                StartCoroutine(AudioManager.FadeOutListener(5f));
            }, 2));
        });
        EventManager.AddEventListener("elkhorn-mine-portal-pa-on", delegate {
            AudioManager.PlayClip(deadAirLoop, true, baseClipVolume);
        });
    }

    private void Update() {
        var buffersize = 4096;
        float[] samples = new float[buffersize];
        // Reads channel 0 of the mixed listener output, so every playing sound counts, not only PA
        // clips. For example, 4096 samples all at .1 give sqrt(.01) = .1.
        AudioListener.GetOutputData(samples, 0);
        float sum = 0;
        for (int i = 0; i < buffersize; i++) {
            float s = samples[i];
            sum += s * s;
        }
        rms = Mathf.Sqrt(sum / buffersize);
    }

}
