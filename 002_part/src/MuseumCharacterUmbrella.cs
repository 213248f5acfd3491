/*
 * Animates an umbrella opening and closing on a character. It blends extra idle and walk layers
 * that copy the character's own movement clips. Open and Close, bound to configurable events, only
 * set umbrellaEnabled. LateUpdate moves umbrellaTime toward 1 or 0 and derives from it the
 * umbrella clip time, the umbrella's scale, the shadow size and the layer weights. The umbrella
 * object is deactivated at exactly 0 and reactivated, with its clip state set up again, as soon as
 * the value rises. Subclasses override UpdateAnimation to copy from a different source.
 */
using UnityEngine;

public class MuseumCharacterUmbrella : MonoBehaviour
{
	public Transform umbrella;
	public Projector umbrellaShadow;
	
	public string idleAnimationName;
	public string walkAnimationName;
	
	public string openEventName = "umbrella-open";
	public string closeEventName = "umbrella-close";
	
	[HideInInspector]
	public float umbrellaTime;
	
	[HideInInspector]
	public bool umbrellaEnabled;

	protected CharacterPlatformMovement platform;

	protected AnimationState idleState;
	protected AnimationState walkState;
	
	protected AnimationState umbrellaState;
	
	public virtual void Start()
	{
		platform = GetComponent<CharacterPlatformMovement>();
		
		idleState = animation[idleAnimationName];
		walkState = animation[walkAnimationName];
		
		idleState.enabled = true;
		walkState.enabled = true;
		
		// Idle sits on layer 30 above walk on 21; both start at weight 0, so nothing shows until
		// umbrellaTime rises.
		idleState.layer = 30;
		walkState.layer = 21;
		
		idleState.speed = 1.0f;
		walkState.speed = 1.0f;
		
		idleState.weight = 0.0f;
		walkState.weight = 0.0f;
		
		SetupUmbrellaAnimationState();
		
		EventManager.AddEventListener(openEventName, Open);
		EventManager.AddEventListener(closeEventName, Close);
	}
	
	public void SetupUmbrellaAnimationState()
	{
		umbrellaState = umbrella.animation["UmbrellaOpenClose"];
		umbrellaState.enabled = true;
		umbrellaState.weight = 1.0f;
		// Speed 0 keeps the clip from advancing on its own; LateUpdate sets its normalizedTime
		// directly.
		umbrellaState.speed = 0.0f;
	}
	
	public void LateUpdate()
	{
		// Moves one unit per second, so a full open or close takes 1 s.
		umbrellaTime = Mathf.MoveTowards(umbrellaTime, umbrellaEnabled ? 1 : 0, Time.deltaTime);
		
		if(umbrellaTime == 0.0f && umbrella.gameObject.activeSelf) {
			umbrella.gameObject.SetActive(false);
		} else if(umbrellaTime > 0.0f && !umbrella.gameObject.activeSelf) {
			umbrella.gameObject.SetActive(true);
			// The state is fetched and configured again after reactivation, before normalizedTime
			// is written below.
			SetupUmbrellaAnimationState();
		}
		
		if(umbrella.gameObject.activeSelf) {
			// Clip time, scale and shadow size pass different last arguments to Lerp.EaseInOut
			// (0..1, 0..0.25, 0.25..0.5), so each follows umbrellaTime on its own curve.
			umbrellaState.normalizedTime = Lerp.EaseInOut(0.0f, 1.0f, umbrellaTime, 0.0f, 1.0f);
			
			UpdateAnimation();
			
			umbrella.transform.localScale = Vector3.one * Lerp.EaseInOut(0.0f, 1.0f, umbrellaTime, 0.0f, 0.25f);
			
			umbrellaShadow.orthographicSize = Lerp.EaseInOut(0.0f, 0.7f, umbrellaTime, 0.25f, 0.5f);
		}
	}
	
	public virtual void UpdateAnimation()
	{
		// For example, umbrellaTime 0.5 and a platform idle weight of 0.8 give idle 0.4 and walk
		// 0.5.
		idleState.weight = Mathf.Lerp(0.0f, platform.idleState.weight, umbrellaTime);
		walkState.weight = Mathf.Lerp(0.0f, 1.0f, umbrellaTime);
		
		// Copying normalizedTime keeps these layers in step with the platform's clips.
		idleState.normalizedTime = platform.idleState.normalizedTime;
		walkState.normalizedTime = platform.walkState.normalizedTime;
	}
	
	public void Open()
	{
		umbrellaEnabled = true;
	}
	
	public void Close()
	{
		umbrellaEnabled = false;
	}
}
