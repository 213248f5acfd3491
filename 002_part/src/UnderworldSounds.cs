using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The loops of the underworld map: an ambience bed and the truck engine, driving and idling, which
/// follow the truck's speed as on the overworld map. When advanced audio effects are on in the
/// settings, the loops ring through a reverb; KillReverb cuts it, so that no tail rings on into the
/// fade when the player leaves the underworld for a scene.
/// </summary>
public class UnderworldSounds : MonoBehaviour
{
	public static UnderworldSounds main;

	public AudioClip ambienceSound;
	public AudioClip engineDrivingSound;
	public AudioClip engineIdleSound;

	public float ambienceVolume = 0.3f;

	// Reverb levels in millibels, as on AudioReverbFilter.
	public float reverbLevel = 0.0f;
	public float reverbDryLevel = 0.0f;

	/// <summary>
	/// Multiplies the engine volume; the radio tuner lowers it while a station is in range.
	/// </summary>
	[HideInInspector]
	public float engineVolumeAdjustment = 1.0f;

	private PlayingSound ambiencePlayer;
	private PlayingSound engineDrivingPlayer;
	private PlayingSound engineIdlePlayer;

	private List<AudioReverbFilter> reverbFilters = new List<AudioReverbFilter>();

	// The engine levels before engineVolumeAdjustment is applied.
	private float engineVolume;
	private float engineIdleVolume;

	public void Awake()
	{
		main = this;
	}

	public void Start()
	{
		engineVolumeAdjustment = 1.0f;

		ambiencePlayer = AudioManager.PlayClip(ambienceSound, true, ambienceVolume);

		// The engine loops start silent and follow the truck in Update.
		engineDrivingPlayer = AudioManager.PlayClip(engineDrivingSound, true, 0.0f);
		engineIdlePlayer = AudioManager.PlayClip(engineIdleSound, true, 0.0f);
		engineDrivingPlayer.Pitch = 0.0f;

		if (GameSettings.main.advancedAudioEffects)
		{
			AddReverb(ambiencePlayer);
			AddReverb(engineDrivingPlayer);
			AddReverb(engineIdlePlayer);
		}
	}

	public void Update()
	{
		float speed = 0.0f;
		if (OverworldTruck.main != null && OverworldTruck.main.agent != null)
		{
			speed = OverworldTruck.main.agent.velocity.magnitude;
		}

		// Pitch follows the speed: 1 is normal pitch and a standing truck halts the driving loop,
		// which is then silent. Idle is loudest standing still and gone at full speed.
		float engineTargetVolume = speed * 0.07f;
		float engineIdleTargetVolume = Mathf.Max(0.0f, 0.12f - engineTargetVolume * 2.0f);

		engineVolume = Mathf.Lerp(engineVolume, engineTargetVolume, Time.deltaTime * 2.0f);
		engineIdleVolume = Mathf.Lerp(engineIdleVolume, engineIdleTargetVolume, Time.deltaTime);

		engineDrivingPlayer.Pitch = Mathf.Lerp(engineDrivingPlayer.Pitch, speed, Time.deltaTime * 2.0f);
		engineDrivingPlayer.Volume = engineVolume * engineVolumeAdjustment;
		engineIdlePlayer.Volume = engineIdleVolume * engineVolumeAdjustment;
	}

	public void OnDestroy()
	{
		if (main == this)
		{
			main = null;
		}
	}

	/// <summary>
	/// Silences the reverb at once and switches it off for the rest of the scene; only the dry
	/// sound is left.
	/// </summary>
	public void KillReverb()
	{
		foreach (AudioReverbFilter reverb in reverbFilters)
		{
			if (reverb != null)
			{
				reverb.reverbLevel = -10000.0f;
				reverb.enabled = false;
			}
		}

		reverbFilters.Clear();
	}

	private void AddReverb(PlayingSound sound)
	{
		if (sound.source == null)
			return;

		AudioReverbFilter reverb = sound.source.gameObject.AddComponent<AudioReverbFilter>();
		reverb.reverbLevel = reverbLevel;
		reverb.dryLevel = reverbDryLevel;
		reverbFilters.Add(reverb);
	}
}
