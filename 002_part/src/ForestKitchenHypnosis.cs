/*
 * Plays the hypnosis transition from a single value, time, which moves toward 1 after the
 * "hypnotize" event. That value drives the global shader floats, the trees' noise offset, the
 * curtain tilt, and the albedo and emission of each knockout object. Truman is hidden while time
 * is at or past trumanDisappearTime.
 */
using UnityEngine;

public class ForestKitchenHypnosis : MonoBehaviour 
{
	public float time, speed;
	public Transform[] knockoutObjects;
	public Transform trees, truman, curtains;
	
	public float trumanDisappearTime;
	
	protected float targetTime;
	protected bool complete;
	
	protected Vector3 curtainAngles;

	public void Start()
	{
		EventManager.AddEventListener("hypnotize", Hypnotize);
		// The starting curtain rotation is stored so the tilt can be added to it each frame
		// without building up.
		curtainAngles = curtains.localEulerAngles;
	}
	
	public void Update()
	{
		// time moves speed units per second, so with speed 0.5 the run from 0 to 1 takes 2
		// seconds; targetTime stays 0 until Hypnotize sets it.
		time = Mathf.MoveTowards(time, targetTime, Time.deltaTime * speed);
		
		float knockout = Lerp.Linear(1f, 0f, time, 0f, trumanDisappearTime);
		float dissolve = Lerp.Linear(0f, 1f, time, 0.15f, 0.8f);
		float hypnosis = Lerp.Linear(0f, 1f, time, 0.15f, 0.3f);
		float moreTrees = Lerp.Linear(0.4f, 1f, time, 0f, 1f);

		Shader.SetGlobalFloat("_ForestKitchenKnockout", knockout);
		Shader.SetGlobalFloat("_ForestKitchenDissolve", dissolve);
		Shader.SetGlobalFloat("_ForestKitchenHypnosis", hypnosis);

		trees.renderer.material.SetFloat("_NoiseOffset", moreTrees);
		
		curtains.localEulerAngles = curtainAngles + new Vector3(Lerp.EaseInOut(0f, 40f, time, trumanDisappearTime, 1f - trumanDisappearTime), 0f, 0f);

		foreach (Transform t in knockoutObjects)
		{
			t.renderer.material.SetFloat("_Albedo", knockout);
			t.renderer.material.SetFloat("_Emit", knockout);
		}

		// Both checks test activeSelf, so SetActive is called only when the state changes. Truman
		// comes back if time drops below the threshold again.
		if (time >= trumanDisappearTime && truman.gameObject.activeSelf)
		{
			truman.gameObject.SetActive(false);
		}

		if (time < trumanDisappearTime && !truman.gameObject.activeSelf)
		{
			truman.gameObject.SetActive(true);
		}
	}

	public void Hypnotize()
	{
		Debug.Log(Time.time);
		targetTime = 1f;
	}
}
