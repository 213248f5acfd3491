/*
 * Eases the intensity of the HypnosisText on this object toward a target. Each light-advance event
 * raises the target by 0.1, and the strong event sets it to 2 and slows the easing.
 */
using UnityEngine;

public class ForestKitchenHypnosisTextController : MonoBehaviour 
{
	private HypnosisText ht;
	private float targetIntensity;
	private float speedFactor = 0.2f;

	private void Start()
	{
		EventManager.AddEventListener("hypnosis-light-advance", OnHypnosisLight);
		EventManager.AddEventListener("hypnosis-strong", OnHypnosisStrong);
		ht = GetComponent<HypnosisText>();
	}

	private void Update()
	{
		ht.intensity = Mathf.MoveTowards(ht.intensity, targetIntensity, Time.deltaTime * speedFactor);
	}

	private void OnHypnosisLight()
	{
		targetIntensity += 0.1f;
	}

	private void OnHypnosisStrong()
	{
		targetIntensity = 2f;
		// At 0.02 per second, a rise from 0.5 to 2 takes 75 seconds.
		speedFactor = 0.02f;
	}
}
