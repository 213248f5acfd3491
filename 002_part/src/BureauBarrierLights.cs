/*
 * Flashes four lights with matching sounds, as two independent left/right alternating pairs. Start
 * launches two endless coroutines. Each one plays one of its two audio sources, sets that light's
 * intensity to 2, and then waits its own rate. Update fades all four intensities toward zero every
 * frame and writes them into the materials' "_Albedo" value.
 */
using UnityEngine;
using System.Collections;

public class BureauBarrierLights : MonoBehaviour {

	public Transform light1;
	public Transform light2;
	public Transform light3;
	public Transform light4;
	public Transform lightGlow1;
	public Transform lightGlow2;
	public Transform lightGlow3;
	public Transform lightGlow4;
	public float alternateRate1;
	public float alternateRate2;
	public AudioSource audioLeftOne;
	public AudioSource audioLeftTwo;
	public AudioSource audioRightOne;
	public AudioSource audioRightTwo;
	
	protected float intensity1;
	protected float intensity2;
	protected float intensity3;
	protected float intensity4;
	[HideInInspector]
	public float multiplier = 1;
	
	public void Start(){
		
		StartCoroutine(Alternate1());
		StartCoroutine(Alternate2());
		
	}
	
	public void Update(){
		
		// At 2 units per second, a flash at 2.0 stays clamped at full brightness for 0.5 seconds,
		// then dims over the next 0.5 seconds.
		intensity1 = Mathf.MoveTowards(intensity1, 0.0f, Time.deltaTime*2);
		intensity2 = Mathf.MoveTowards(intensity2, 0.0f, Time.deltaTime*2);
		intensity3 = Mathf.MoveTowards(intensity3, 0.0f, Time.deltaTime*2);
		intensity4 = Mathf.MoveTowards(intensity4, 0.0f, Time.deltaTime*2);
		
		// The 0.2 floor keeps the base lights faintly lit between flashes, while the glows below
		// fade out completely.
		light1.renderer.material.SetFloat("_Albedo",Mathf.Clamp(intensity1, 0.2f, 1.0f));
		light2.renderer.material.SetFloat("_Albedo",Mathf.Clamp(intensity2, 0.2f, 1.0f));
		light3.renderer.material.SetFloat("_Albedo",Mathf.Clamp(intensity3, 0.2f, 1.0f));
		light4.renderer.material.SetFloat("_Albedo",Mathf.Clamp(intensity4, 0.2f, 1.0f));
		
		lightGlow1.renderer.material.SetFloat("_Albedo",Mathf.Clamp01(intensity1));
		lightGlow2.renderer.material.SetFloat("_Albedo",Mathf.Clamp01(intensity2));
		lightGlow3.renderer.material.SetFloat("_Albedo",Mathf.Clamp01(intensity3));
		lightGlow4.renderer.material.SetFloat("_Albedo",Mathf.Clamp01(intensity4));
		
	}
	
	public IEnumerator Alternate1(){
		int i = 0;
		while(true){
			// Since i starts at 0, the first pass plays the right sound and flashes intensity2;
			// odd counts take the left side.
			if(i%2>0){
				audioLeftOne.Play();
				intensity1 = 2.0f;
			}else{
				audioRightOne.Play();
				intensity2 = 2.0f;
			}
			i++;
			yield return new WaitForSeconds(alternateRate1);
		}		
	}
	
	/// <summary>
	/// Mirrors Alternate1 for lights three and four, on its own independent rate.
	/// </summary>
	public IEnumerator Alternate2(){
		int i = 0;
		while(true){
			if(i%2>0){
				audioLeftTwo.Play();
				intensity3 = 2.0f;
			}else{
				audioRightTwo.Play();
				intensity4 = 2.0f;
			}
			i++;
			yield return new WaitForSeconds(alternateRate2);
		}		
	}
	
}
