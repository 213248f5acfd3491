/*
 * When enter-tugboat fires, brings a tugboat in from 40 units back. Its position eases in over 30
 * s while it rocks on slow noise and its glow changes along an eased curve of the same progress.
 * The Wooly rear animation is held frozen for 13 s and then plays.
 */
using UnityEngine;

public class BureauTugboat : MonoBehaviour {
	
	public Transform tugboat;
	public Transform wooly;
	public Transform glow;
	
	protected float time;
	protected Noise1 noiseX;
	protected Noise1 noiseY;
	protected bool hasEntered;
	
	public void Start () {
		tugboat.localPosition = new Vector3(0.0f, 0.0f, -40.0f);
		noiseX = new Noise1(64);
		noiseY = new Noise1(64);
		EventManager.AddEventListener("enter-tugboat", Enter);
		glow.renderer.material.SetFloat("_Albedo", 0.0f);
	}
	
	public void Enter () {
		wooly.animation.Play("BureauTugboatWoolyRear");
		// A speed of 0 holds the animation's pose until the delayed reset to 1.
		wooly.animation["BureauTugboatWoolyRear"].speed = 0.0f;
		StartCoroutine(TimeUtils.Delay(delegate {
			wooly.animation["BureauTugboatWoolyRear"].speed = 1.0f;
		}, 13.0f));
		hasEntered = true;
	}
	
	public void Update () {
		if ( hasEntered ) {
			// time runs from 0 to 1 over 30 s and then stays at 1.
			time = Mathf.MoveTowards(time, 1.0f, Time.deltaTime / 30.0f);
			float blend = Lerp.EaseIn(1.0f, 0.0f, time, 0.0f, 1.0f);
			tugboat.localPosition = new Vector3(0.0f, 0.0f, -40.0f * blend);
			tugboat.localEulerAngles = new Vector3(
				(noiseY.Cubic(Time.time * 0.01f) * 2.0f - 1.0f) * 1.0f,
				0.0f,
				(noiseX.Cubic(Time.time * 0.01f) * 2.0f - 1.0f) * 3.0f
			);
			glow.renderer.material.SetFloat("_Albedo", Lerp.EaseInOut(0.0f, 1.0f, time, 0.0f, 0.1f));
		}
	}
	
}
