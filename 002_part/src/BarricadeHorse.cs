/*
 * Plays a horse's idle and tail animations on layered legacy animation. Start sets up the clip
 * states, then one coroutine starts the idle once after a delay and another plays tail flicks
 * forever.
 */
using UnityEngine;
using System.Collections;

public class BarricadeHorse : MonoBehaviour {
	public string idleAnimation = "BarricadeHorseIdle";
	public float offset;
	public float speed;
	
	protected AnimationState idle;
	protected AnimationState tailwag;
	protected AnimationState tailflick1;
	protected AnimationState tailflick2;
	protected Transform neck1;
	protected Transform tail1;
	
	public void Start () {
		idle = animation[idleAnimation];
		tailwag = animation["BarricadeHorseTailwag"];
		tailflick1 = animation["BarricadeHorseTailflick1"];
		tailflick2 = animation["BarricadeHorseTailflick2"];
		neck1 = transform.Find("HorseArmature/Root/Torso/Neck1");
		tail1 = transform.Find("HorseArmature/Root/Hip/Tail1");
		
		// Higher layers override lower ones, so the flicks on layer 4 win over the wag on layer 3
		// wherever they mix on the tail.
		tailwag.layer = 3;
		tailflick1.layer = 4;
		tailflick2.layer = 4;
		
		tailflick1.speed = 0.5f;
		tailflick2.speed = 0.5f;
		tailwag.speed = speed;
		
		tailwag.AddMixingTransform(tail1);
		tailflick1.AddMixingTransform(tail1);
		tailflick2.AddMixingTransform(tail1);
			
		StartCoroutine(Idle());
		StartCoroutine(TailFlick());
	}
	
	public IEnumerator Idle () {
		// Horses with different offsets start their idle out of step.
		yield return new WaitForSeconds(offset);
		animation.Play(idleAnimation);
		animation.Play("BarricadeHorseTailwag");
		idle.normalizedTime = 0;
		tailwag.normalizedTime = 0;
	}
	
	public IEnumerator TailFlick () {
		while (true) {
			string animName = Random.value < 0.5f ? "BarricadeHorseTailflick1" : "BarricadeHorseTailflick2";
			animation.Play(animName);
			// Blend fades the flick's weight to 0 over one second, so each flick dies out on its
			// own.
			animation.Blend(animName, 0, 1);
			// The next flick comes 2 to 5 seconds later; a random value of 0.5 gives 3.5.
			yield return new WaitForSeconds(Mathf.Lerp(2, 5, Random.value));
		}
	}
}
