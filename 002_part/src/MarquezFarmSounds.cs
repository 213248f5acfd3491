/*
 * Keeps four looping ambience tracks, plus an optional music track, mixed to follow the farm
 * scene. Start launches road, frogs, owls and drone at zero volume and listens for the lightswitch
 * and setuptv events. Each Update chooses target volumes from the normalized time of the
 * MarquezFarm animation and from the drone flag. It then eases each player toward its target at
 * that player's own rate. Music exists only after PlayMusic. LateUpdate sets its pitch to -1 while
 * the farm's timeVelocity is negative and to 1 otherwise.
 */
using UnityEngine;

public class MarquezFarmSounds : MonoBehaviour
{
    public static MarquezFarmSounds main;
    public AudioClip roadClip;
    public AudioClip frogsClip;
    public AudioClip owlsClip;
    public AudioClip droneClip;
    public AudioClip ambientMusic;
    public float roadTargetVolume;
    public float frogsTargetVolume;
    public float owlsTargetVolume;
    public float droneTargetVolume;
    public float musicTargetVolume;
    /// <summary>
    /// Scales the road, frogs and owls targets only; drone and music are not multiplied by it.
    /// </summary>
    public float environmentModifier = 1f;
    private PlayingSound roadPlayer;
    private PlayingSound frogsPlayer;
    private PlayingSound owlsPlayer;
    private PlayingSound dronePlayer;
    private PlayingSound musicPlayer;
    /// <summary>
    /// Set by the lightswitch event and cleared by the setuptv event.
    /// </summary>
    private bool playDroneSound;

    private void Awake()
    {
        if (main == null)
        {
            main = this;
        }
    }

    private void Start()
    {
        roadPlayer = AudioManager.PlayClip(roadClip, true, 0f);
        frogsPlayer = AudioManager.PlayClip(frogsClip, true, 0f);
        owlsPlayer = AudioManager.PlayClip(owlsClip, true, 0f);
        dronePlayer = AudioManager.PlayClip(droneClip, true, 0f);
        EventManager.AddEventListener("marquez-farm-lightswitch", delegate
        {
            playDroneSound = true;
        });
        EventManager.AddEventListener("marquez-farm-setuptv", delegate
        {
            playDroneSound = false;
            PlayMusic();
        });
    }

    private void Update()
    {
        // Windows in normalized time: road below 0.291, owls from 0.291 up to 0.65, frogs below
        // 0.5. These four target fields are rewritten every frame, so values set from outside do
        // not last.
        float normalizedTime = MarquezFarm.main.animation["MarquezFarm"].normalizedTime;
        if (normalizedTime < 0.5f)
        {
            frogsTargetVolume = 0.07f;
        }
        else
        {
            frogsTargetVolume = 0f;
        }
        if (normalizedTime < 0.291f)
        {
            roadTargetVolume = 0.1f;
        }
        else
        {
            roadTargetVolume = 0f;
        }
        if (normalizedTime >= 0.291f && normalizedTime < 0.65f)
        {
            owlsTargetVolume = 0.1f;
        }
        else
        {
            owlsTargetVolume = 0f;
        }
        if (playDroneSound)
        {
            droneTargetVolume = 0.1f;
        }
        else
        {
            droneTargetVolume = 0f;
        }
        frogsTargetVolume *= environmentModifier;
        roadTargetVolume *= environmentModifier;
        owlsTargetVolume *= environmentModifier;
        // Lerp by deltaTime gives an exponential ease. At 60 fps road and owls close about 1/60 of
        // the gap per frame, frogs half that, drone a tenth and music a fifth.
        roadPlayer.Volume = Mathf.Lerp(roadPlayer.Volume, roadTargetVolume, Time.deltaTime);
        frogsPlayer.Volume = Mathf.Lerp(frogsPlayer.Volume, frogsTargetVolume, Time.deltaTime * 0.5f);
        owlsPlayer.Volume = Mathf.Lerp(owlsPlayer.Volume, owlsTargetVolume, Time.deltaTime);
        dronePlayer.Volume = Mathf.Lerp(dronePlayer.Volume, droneTargetVolume, Time.deltaTime * 0.1f);
        if (musicPlayer != null)
        {
            musicPlayer.Volume = Mathf.Lerp(musicPlayer.Volume, musicTargetVolume, Time.deltaTime * 0.2f);
        }
    }

    private void LateUpdate()
    {
        if (musicPlayer != null)
        {
            musicPlayer.Pitch = ((MarquezFarm.main.timeVelocity >= 0f) ? 1f : (-1f));
        }
    }

    public void PlayMusic()
    {
        // Replaces the stored player reference and sets the target to the same 0.1 the clip starts
        // at.
        musicPlayer = AudioManager.PlayClip(ambientMusic, false, 0.1f);
        musicTargetVolume = 0.1f;
    }

    public void FadeOutMusic()
    {
        // Only lowers the target; Update then fades the volume at the music rate while the player
        // stays referenced.
        musicTargetVolume = 0f;
    }
}
