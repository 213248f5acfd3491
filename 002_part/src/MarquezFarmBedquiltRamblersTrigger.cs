/*
 * Plays a song once when the player enters while a game-state condition holds. It then keeps the
 * source on the listener and muffles it as the farm animation advances.
 */
using UnityEngine;
using System.Collections;

public class MarquezFarmBedquiltRamblersTrigger : MonoBehaviour 
{
	public float baseVolume = 0.4f;
	private bool triggered;

	private void OnTriggerEnter(Collider other)
	{
		if(!triggered && other.gameObject.tag == "Player" && GameStateManager.main.CheckCondition("marquez-farm-weaver-gone+!marquez-farm-seen-band"))
		{
			// StartCoroutine runs PlaySong up to its first yield, so triggered is set and the
			// collider disabled before this returns.
			StartCoroutine(PlaySong());

			StartCoroutine(TimeUtils.Delay(delegate
			{
				EventManager.TriggerEvent("marquez-farm-band-outro");
			}, 130f));
		}
	}

	private IEnumerator PlaySong()
	{
		triggered = true;
		collider.enabled = false;

		MarquezFarmSounds.main.environmentModifier = 0.5f;
		AudioManager.FadeTagToTarget("truck", 5f, 0.25f, false);

		audio.Play();

		AudioReverbFilter reverb = GetComponent<AudioReverbFilter>();
		AudioHighPassFilter highPass = GetComponent<AudioHighPassFilter>();

		float maxZoom = 0.386f;
		float minZoom = 0.083f;

		while(true)
		{
            transform.position = AudioManager.main.audioListener.transform.position;

            // For example, normalizedTime 0.2345 maps to 0.5, which squares to 0.25. That gives
            // volume 0.3 at baseVolume 0.4, a cutoff of 182.5 Hz and a dry level of -2100.
            float zoom = Mathf.Clamp(Mathf.InverseLerp(minZoom, maxZoom, MarquezFarm.main.animation["MarquezFarm"].normalizedTime), 0.0f, 1.0f);
			zoom = Mathf.Pow(zoom, 2.0f);

			audio.volume = (1.0f - zoom) * baseVolume;
			reverb.dryLevel = Mathf.Lerp(-300.0f, -7500.0f, zoom);
			reverb.reverbLevel = Mathf.Lerp(-400.0f, 0.0f, zoom);
			highPass.cutoffFrequency = Mathf.Lerp(10.0f, 700.0f, zoom);

			yield return null;
		}
    }
}
