/*
 * Animates a desk worker who moves between writing and typing, sometimes pauses to think, and
 * turns to watch a target. Start plays the watch, turn and think clips on layers 4, 3 and 2 with
 * zero weight over the base work clip, so the coroutines can blend them in by weight. Three
 * coroutines share state: UpdateWorkState swings the chair between desks through angle,
 * UpdateThinkState fades the think pose, and UpdateWatchState turns toward watchTarget through
 * watchAngle. Watch and Unwatch only flip isWatching after a random delay. LateUpdate applies
 * whichever angle is active.
 */
using UnityEngine;
using System.Collections;

public class BureauDeskWorker : BureauWorker 
{
	public Transform root;
	public Transform head;
	public Transform watchTarget;
	public float watchTurnAngle = 45;

	/// <summary>
	/// Set only by the delayed callbacks in Watch and Unwatch, and read by all three coroutines.
	/// </summary>
	[HideInInspector] public bool isWatching;

	protected AnimationState activeState;
	protected AnimationState watchState;
	protected AnimationState writeState;
	protected AnimationState thinkState;
	protected AnimationState typeState;
	protected AnimationState turnState;

	protected Vector3 initialPosition;
	protected Vector3 initialLocalEulerAngles;
	protected Vector3 initialForward;
	protected Vector3 initialRight;

	protected float angle;
	protected float position;

	protected float watchAngle;
	protected bool watchDispatched;
	/// <summary>
	/// While true, LateUpdate uses watchAngle rather than the work angle; it is cleared only after
	/// watchAngle has eased back to angle, so the switch has no jump.
	/// </summary>
	protected bool watchLoopRunning;

	protected CharacterPointOfInterest poi;

	public void Start()
	{
		initialPosition = transform.position;
		initialLocalEulerAngles = transform.localEulerAngles;
		initialForward = transform.forward;
		initialRight = transform.right;

		poi = GetComponent<CharacterPointOfInterest>();

		activeState = animation["DeskWorkerWrite"];

		watchState = animation["DeskWorkerWatch"];
		writeState = animation["DeskWorkerWrite"];
		thinkState = animation["DeskWorkerThink"];
		typeState = animation["DeskWorkerType"];
		turnState = animation["DeskWorkerTurn"];

		watchState.layer = 4;
		animation.Play(watchState.name);
		watchState.weight = 0;

		turnState.layer = 3;
		animation.Play(turnState.name);
		turnState.weight = 0;

		thinkState.layer = 2;
		animation.Play(thinkState.name);
		thinkState.weight = 0;

		animation.Play(activeState.name);

		StartCoroutine(UpdateWorkState());
		StartCoroutine(UpdateThinkState());
		StartCoroutine(UpdateWatchState());
	}

	public override void Watch(Transform t)
	{
		// A request made while a change is already pending, or while already watching, is dropped.
		if(!isWatching && !watchDispatched)
		{
			watchDispatched = true;

			// The 0.1 to 3 second delay means a group of workers does not all turn at the same
			// moment.
			StartCoroutine(TimeUtils.Delay(delegate() 
			{			
				watchTarget = t;
				watchAngle = angle;
				isWatching = true;
				watchDispatched = false;

				StartCoroutine(TimeUtils.Delay(delegate() 
				{
					// Two seconds later the point of interest is set, unless an Unwatch has been
					// dispatched in the meantime.
					if(!watchDispatched)
					{
						poi.poi = watchTarget;
					}
				}, 2));
			}, 
			Random.Range(0.1f, 3.0f)));
		}
	}

	public override void Unwatch()
	{
		if(isWatching && !watchDispatched)
		{
			watchDispatched = true;

			StartCoroutine(TimeUtils.Delay(delegate() 
			{
				poi.poi = null;
				isWatching = false;
				watchDispatched = false;
			}, 
			Random.Range(0.1f, 3.0f)));
		}
	}

	public void LateUpdate()
	{
		// Only the yaw changes; it is added to the rotation recorded at start.
		transform.localEulerAngles = initialLocalEulerAngles + new Vector3(0, watchLoopRunning ? watchAngle : angle, 0);
	}

	public IEnumerator UpdateWorkState()
	{
		while(true)
		{
			while(isWatching)
			{
				yield return null;
			}

			// Waits for an active think pose to fade out fully, then rests 3 to 9 whole seconds
			// before swinging, so the two motions do not overlap.
			if(thinkState.weight > 0)
			{
				while(thinkState.weight > 0)
				{
					yield return null;
				}

				yield return new WaitForSeconds(Random.Range(3, 10));
			}

			AnimationState lastState = activeState;
			float fromAngle;
			float toAngle;
			float fromPos;
			float toPos;

			// The worker alternates between the two desks: write sits at +20° and slot 0.25, and
			// type sits at -45° and slot 0.
			if(activeState == writeState)
			{
				activeState = typeState;
				fromAngle = 20;
				toAngle = -45;
				fromPos = 0.25f;
				toPos = 0;
			}
			else
			{
				activeState = writeState;			
				fromAngle = -45;
				toAngle = 20;			
				fromPos = 0;
				toPos = 0.25f;
			}

			float time;

			time = 0;

			while(true)
			{
				// At a rate of two per second, each half of the swing takes half a second.
				time = Mathf.MoveTowards(time, 1.0f, Time.deltaTime * 2);

				turnState.weight = Lerp.EaseInOut(0.0f, 1.0f, time, 0.0f, 1.0f);
				// The angle covers only the first half of its path while the turn pose fades in;
				// at time 0.5 it is eased at 0.25 of the way.
				angle = Lerp.EaseInOut(fromAngle, toAngle, time * 0.5f, 0.0f, 1.0f);
				position = Lerp.EaseInOut(fromPos, toPos, time * 0.5f, 0.0f, 1.0f);

				if(time == 1)
				{
					break;
				}

				yield return null;
			}

			// The work clip changes at the middle of the swing, when the turn pose has full
			// weight.
			animation.Stop(lastState.name);
			animation.Play(activeState.name);

			time = 0;

			while(true)
			{
				time = Mathf.MoveTowards(time, 1.0f, Time.deltaTime * 2);

				turnState.weight = Lerp.EaseInOut(1.0f, 0.0f, time, 0.0f, 1.0f);
				angle = Lerp.EaseInOut(fromAngle, toAngle, 0.5f + time * 0.5f, 0.0f, 1.0f);
				position = Lerp.EaseInOut(fromPos, toPos, 0.5f + time * 0.5f, 0.0f, 1.0f);

				if(time == 1)
				{
					break;
				}	

				yield return null;		
			}

			yield return new WaitForSeconds(Random.Range(3, 10));
		}
	}	

	public IEnumerator UpdateThinkState()
	{
		while(true)
		{
			// Up

			float time = 0;

			while(true)
			{
				// Fades the think pose in over half a second, holds it 2 to 4 seconds, fades it
				// out, then waits 10 to 14 seconds.
				time = Mathf.MoveTowards(time, 1.0f, Time.deltaTime * 2);
				thinkState.weight = Lerp.EaseInOut(0.0f, 1.0f, time, 0.0f, 1.0f);

				if(time == 1)
				{
					break;
				}

				yield return null;
			}

			yield return new WaitForSeconds(Random.Range(2, 5));

			// Down

			time = 0;

			while(true)
			{
				time = Mathf.MoveTowards(time, 1.0f, Time.deltaTime * 2);
				thinkState.weight = Lerp.EaseInOut(1.0f, 0.0f, time, 0.0f, 1.0f);

				if(time == 1)
				{
					break;
				}

				yield return null;
			}

			yield return new WaitForSeconds(Random.Range(10, 15));
		}
	}	

	public IEnumerator UpdateWatchState()
	{
		while(true)
		{
			while(!isWatching)
			{
				yield return null;
			}

			// Start watch

			float time = 0;

			while(true)
			{
				time = Mathf.MoveTowards(time, 1.0f, Time.deltaTime);
				watchState.weight = Lerp.EaseInOut(0.0f, 1.0f, time, 0.0f, 1.0f);

				if(time == 1)
				{
					break;
				}

				yield return null;
			}

			// Look at watch item

			watchAngle = angle;

			float fromAngle;

			while(isWatching)
			{
				watchLoopRunning = true;

				Vector3 headDirection = watchTarget.position - transform.position;
				headDirection.y = 0;
				headDirection = headDirection.normalized;

				// Turn chair

				if(Vector3.Dot(initialForward, headDirection) < 0)
				{
					fromAngle = watchAngle;

					float toAngle;

					if(Vector3.Dot(initialRight, headDirection) < 0)
					{
						toAngle = -watchTurnAngle;
					}
					else
					{
						toAngle = watchTurnAngle;
					}

					// Already at the side limit, so this frame only waits.
					if(watchAngle == toAngle)
					{
						yield return null;
						continue;
					}

					time = 0;

					// This swing always finishes, even if Unwatch clears isWatching partway
					// through.
					while(true)
					{
						time = Mathf.MoveTowards(time, 1.0f, Time.deltaTime * 1);
						watchAngle = Lerp.EaseInOut(fromAngle, toAngle, time, 0.0f, 1.0f);

						if(time == 1)
						{
							break;
						}

						yield return null;
					}
				}
				else
				{
					// Continue head turning

					watchAngle = Mathf.MoveTowards(watchAngle, Mathf.Clamp(Vector3.Angle(initialForward, headDirection) * (Vector3.Dot(initialRight, headDirection) < 0 ? -1 : 1), -watchTurnAngle, watchTurnAngle), Time.deltaTime * 30);
				}

				yield return null;
			}

			// Stop watch

			fromAngle = watchAngle;
			time = 0;

			while(true)
			{
				time = Mathf.MoveTowards(time, 1.0f, Time.deltaTime * 1);

				watchState.weight = Lerp.EaseInOut(1.0f, 0.0f, time, 0.0f, 1.0f);
				// Eases back to the current work angle over one second while the watch pose fades
				// out.
				watchAngle = Lerp.EaseInOut(fromAngle, angle, time, 0.0f, 1.0f);

				if(time == 1)
				{
					break;
				}

				yield return null;
			}

			watchLoopRunning = false;
			yield return new WaitForSeconds(1);
		}
	}
}
