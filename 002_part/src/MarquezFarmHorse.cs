/*
 * Layers the horse's animations: idle on the base layer, grazing masked to the neck, and the tail
 * wag and random tail flicks masked to the tail. Idle starts the three looping clips after offset
 * seconds, so instances with different offsets begin at different times. TailFlick loops for the
 * object's lifetime.
 */
using UnityEngine;
using System.Collections;

public class MarquezFarmHorse : MonoBehaviour
{
	public float offset;
	public float speed;
	protected AnimationState idle;
	protected AnimationState grazing;
	protected AnimationState tailwag;
	protected AnimationState tailflick1;
	protected AnimationState tailflick2;
	protected Transform neck1;
	protected Transform tail1;

	public void Start ()
	{
		idle = animation["MarquezHorseIdle"];
		grazing = animation["MarquezHorseGrazing"];
		tailwag = animation["MarquezHorseTailwag"];
		tailflick1 = animation["MarquezHorseTailflick1"];
		tailflick2 = animation["MarquezHorseTailflick2"];
		neck1 = transform.Find("HorseArmature/Root/Torso/Neck1");
		tail1 = transform.Find("HorseArmature/Root/Hip/Tail1");
		grazing.layer = 2;
		tailwag.layer = 3;
		tailflick1.layer = 4;
		tailflick2.layer = 4;
		tailflick1.speed = 0.5f;
		tailflick2.speed = 0.5f;
		grazing.speed = speed;
		tailwag.speed = speed;
		// AddMixingTransform limits each clip to the given bone and its children, so grazing moves
		// only the neck and the tail clips only the tail.
		grazing.AddMixingTransform(neck1);
		tailwag.AddMixingTransform(tail1);
		tailflick1.AddMixingTransform(tail1);
		tailflick2.AddMixingTransform(tail1);

		StartCoroutine(Idle());
		StartCoroutine(TailFlick());
	}

	public IEnumerator Idle ()
	{
		yield return new WaitForSeconds(offset);
		animation.Play("MarquezHorseIdle");
		animation.Play("MarquezHorseGrazing");
		animation.Play("MarquezHorseTailwag");
		idle.normalizedTime = 0f;
		grazing.normalizedTime = 0f;
		tailwag.normalizedTime = 0f;
	}
	
	public IEnumerator TailFlick ()
	{
		while (true == true)
		{
			// Each pass picks one of two flicks at 50/50, restarts it and blends its weight toward
			// 0 over 1 s, so the flick fades while it plays; the next pick comes 2 to 5 s later.
			string animName = Random.value < 0.5f ? "MarquezHorseTailflick1" : "MarquezHorseTailflick2";
			animation.Play(animName);
			animation.Blend(animName, 0f, 1f);
			yield return new WaitForSeconds(Mathf.Lerp(2f, 5f, Random.value));
		}
	}
}
