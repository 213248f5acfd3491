using UnityEngine;

public class ElkhornMineShannon : MonoBehaviour
{
	#region public members
	
	public Transform tramMountTransform;
	public Transform tramUnmountTransform;
	public ElkhornMineTram tram;
	public Transform shadow;
	
	#endregion
	
	#region protected members

	protected CharacterManager characterManager;
	protected ElkhornMineTramCharacter tramCharacter;
	protected AnimationState tramMountState;
	
	[HideInInspector]
	public bool onTram;

	protected bool movingFromTram;
	protected bool movingToTram;
	protected float moveTime;
	protected Vector3 entryPosition;
	protected Vector3 entryForward;
	protected System.Action mountAction;
	protected Vector3 shadowPosition;
	
	#endregion
	
	#region public methods
	
	public void Awake()
	{
		// Captured in Awake so SnapToTram can run from another Start before this one.
		shadowPosition = shadow.localPosition;
	}
	
	public void Start()
	{
		characterManager = GetComponent<CharacterManager>();	
		tramCharacter = GetComponent<ElkhornMineTramCharacter>();
		
		// The clip is held paused (speed 0) and driven by hand through normalizedTime and weight;
		// the high layer puts it over the base animation.
		tramMountState = animation["ElkhornMineShannonTramMount"];
		tramMountState.speed = 0.0f;
		tramMountState.normalizedTime = 1.0f;
		tramMountState.enabled = true;
		tramMountState.weight = 0.0f;
		tramMountState.layer = 49;

		// We want to turn off mobility
		characterManager.SetMobility(0.0f);
	}

	/// <summary>
	/// Instant mount with no walk or blend; the Start of this component must already have run.
	/// </summary>
	public void SnapToTram()
	{
		// Turn off simulated navigation
		characterManager.agent.enabled = false;
		
		// Shift shadow up
		shadow.localPosition = shadowPosition + (Vector3.up * 5);
	
		// Move player to appropriate spot
		transform.position = tramMountTransform.position;
		transform.forward = tramMountTransform.forward;
		transform.parent = tramMountTransform;
		
		// Set weights
		tramMountState.weight = 1.0f;
		tramMountState.normalizedTime = 0.0f;
		tramCharacter.weight = 1.0f;
		
		onTram = true;
	}
	
	public void MountTram(System.Action a = null)
	{
		// Prepare to mount tram
		if(!onTram && System.Math.Abs(tram.velocity) == 0.0f)
		{
			// Set before the walk begins so a second call cannot start another mount.
			onTram = true;
			mountAction = a;

			// Travel to the tram entry position
			characterManager.MoveTo(tramMountTransform, delegate()
			{
				// Prepare for transition
				characterManager.agent.enabled = false;
				entryPosition = transform.position;
				entryForward = transform.forward;
				
				// NOW we can transition
				movingToTram = true;
				moveTime = 0.0f;
			});
		}
		else if(a != null)
		{
			a.Invoke();
		}
	}
	
	public void UnmountTram(System.Action a = null)
	{
		// A moving tram or a Shannon already off the tram ignores the request, and the callback is
		// dropped.
		if(onTram && transform.parent == tramMountTransform && System.Math.Abs(tram.velocity) == 0.0f)
		{
			mountAction = a;
			movingFromTram = true;
			moveTime = 0.0f;
			
			// Prepare for base animation takeover
			characterManager.agent.updatePosition = false;
			characterManager.agent.enabled = true;
			
			// Travel to the destination
			characterManager.agent.SetDestination(tramUnmountTransform.position);
		}
	}

	public void Update()
	{
		if(movingToTram)
		{
			// 0.5 per second, so each transition takes two seconds.
			moveTime = Mathf.MoveTowards(moveTime, 1.0f, Time.deltaTime * 0.5f);
			
			// Move towards the tram mount transform
			transform.position = Vector3.Lerp(entryPosition, tramMountTransform.position, moveTime);
			
			// Turn to face the tram mount direction
			transform.forward = Vector3.Lerp(entryForward, tramMountTransform.forward, moveTime);
			
			// Fade tram mount in and out
			tramMountState.weight = Lerp.Linear(0.0f, 1.0f, moveTime, 0.0f, 0.25f);
			
			// Fade character in and out
			tramMountState.normalizedTime = Lerp.EaseInOut(1.0f,0.0f,moveTime);

			// Fade between animations
			tramCharacter.weight = Lerp.Linear(0.0f, 1.0f, moveTime, 0.75f, 0.25f);
			
			// Shift shadow up
			shadow.localPosition = shadowPosition + (Vector3.up * Lerp.Linear(0.0f,1.0f,moveTime,0.5f,0.5f) * 5);
			
			// Finished?
			if(moveTime == 1.0f)
			{
				// Mount
				transform.parent = tramMountTransform;
				
				// Done
				movingToTram = false;
				
				// Run action?
				if(mountAction != null)
				{
					mountAction();
				}
			}
		}
		
		if(movingFromTram)
		{
			moveTime = Mathf.MoveTowards(moveTime, 1.0f, Time.deltaTime * 0.5f);
			
			// Maintain a stedy position
			transform.position = Vector3.Lerp(tramMountTransform.position, characterManager.agent.destination, moveTime);
			
			// Fade tram mount in and out
			tramMountState.weight = Lerp.Linear(1.0f, 0.0f, moveTime, 0.75f, 0.25f);

			// Fade character in and out
			tramMountState.normalizedTime = Lerp.EaseInOut(0.0f,1.0f,moveTime);
			
			// Fade between animations
			tramCharacter.weight = Lerp.Linear(1.0f, 0.0f, moveTime, 0.0f, 0.25f);
			
			// We wanna stay in an idle pose...
			characterManager.platform.idleState.normalizedTime = 0.0f;
			
			// Shift shadow up
			shadow.localPosition = shadowPosition + (Vector3.up * Lerp.Linear(1.0f,0.0f,moveTime,0.0f,0.5f) * 5);
			
			// Finished?
			if(moveTime == 1.0f)
			{
				// Done
				movingFromTram = false;
				
				// Unmount
				transform.parent = null;
				// Agent position control is restored only after the blend ends, so it does not
				// fight the lerp.
				characterManager.agent.Stop();
				characterManager.agent.updatePosition = true;
				onTram = false;
				
				// Run action?
				if(mountAction != null)
				{
					mountAction();
				}
			}
		}
	}
	
	#endregion
}
