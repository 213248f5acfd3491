/*
 * An abstract base for one action an Actor can run. When the Actor locks it, it stops the Marker,
 * walks or turns the player, locks the Marker and starts a camera-blend coroutine. Update polls
 * two readiness flags through Dispatch, so OnActionReady runs once both the camera wait and the
 * player movement are done. Release waits out a reverse blend, unlocks the Marker, runs
 * OnActionEnd and then hands control back through Actor.Release before the release hooks fire.
 * Lock must come first, because Release does nothing until the actor field is set and the Actor
 * lists this action as active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class ActorAction : MonoBehaviour {
	public string action;
	public string condition;
	public GameObject icon;
	
	public Transform playerPosition;
	public CameraControl cameraControl;
	
	public bool movePlayer = true;
	public bool moveInFront = true;
	public float minPlayerDistance = 0.5f;
	public bool cameraAsync = true;
	public float blendDuration;
	public bool autoBlend = true;
	public float minDuration = 1.0f;
	
	public string lockEvent;
	public string releaseEvent;
	
	public bool debugIgnoreConditions = false;
	
	/// <summary>
	/// Filled in lazily by Lock from the same GameObject. Until then, Release ignores calls.
	/// </summary>
	[HideInInspector] public Actor actor;
	
	/// <summary>
	/// True while the Marker walks the player to playerPosition. Update clears it once the agent is
	/// within minPlayerDistance.
	/// </summary>
	protected bool movingPlayer = false;
	protected bool playerReady = false;
	protected bool cameraReady = false;
	
	/// <summary>
	/// Fires OnActionReady at most once for each time both flags are set, because it clears them
	/// right away. OnRelease never sets cameraReady, so nothing is dispatched during release.
	/// </summary>
	public virtual void Dispatch() {
		if(cameraReady && playerReady) {
			// Check to see if the action has properly updated its target within the scene
			OnActionReady();
			cameraReady = false;
			playerReady = false;
		}
	}
	
	/// <summary>
	/// Sets playerReady at once when movePlayer is false. Otherwise it is set by TurnPlayerToActor
	/// or by Update after the walk ends. cameraReady is set only when the OnLock coroutine
	/// finishes.
	/// </summary>
	public virtual void Lock() {
		EventManager.TriggerEvent(lockEvent);
		
		if(actor == null) {
			actor = GetComponent<Actor>();
		}
		
		cameraReady = false;
		playerReady = false;
		
		if(Marker.main != null) {
			Marker.main.Stop();
		}
		
		// Drop the marker at the configured point for the action
		if(movePlayer) {
			if(moveInFront && playerPosition != null) {
				MovePlayerToActor();
			} else {
				TurnPlayerToActor();
			}
		} else {
			playerReady = true;
		}
		
		if(Marker.main != null) {
			Marker.main.Lock();
		}
		
		
		// Split off a task to wait on the camera
		StartCoroutine(OnLock());
		// Runs in the same frame as the lock, before the camera or the player is ready.
		OnActionStart();
	}
	
	public virtual void Release() {
		if(actor && actor.activeAction == this) {
			// Hold the Actor open until camera is ready
			cameraReady = false;
			playerReady = false;
			StartCoroutine(OnRelease());
		}
	}
	
	/// <summary>
	/// With cameraAsync the wait is minDuration, whatever the blend takes. For example,
	/// blendDuration 2 and minDuration 1 mark the camera ready after 1 second. Without it, the wait
	/// is the blend length, taken from Blend when autoBlend is set.
	/// </summary>
	public virtual IEnumerator OnLock() {
		// Blend the camera
		if(cameraControl) {
			float duration;
			if(autoBlend) {
				duration = CameraRig.main.Blend(cameraControl.name, 1.0f);
			} else {
				CameraRig.main.Blend(cameraControl.name, 1.0f, blendDuration);
				duration = blendDuration;
			}
			
			if(!cameraAsync) {
				yield return new WaitForSeconds(duration);
			} else {
				yield return new WaitForSeconds(minDuration);
			}
		} else {
			yield return new WaitForSeconds(minDuration);
		}
		cameraReady = true;
	}
	
	/// <summary>
	/// Blends with a second argument of 0 where OnLock used 1, then waits the same way.
	/// actor.Release disables this component and clears the Actor's activeAction before
	/// releaseEvent and OnActionRelease run.
	/// </summary>
	public virtual IEnumerator OnRelease() {
		// Blend the camera
		if(cameraControl) {
			float duration;
			if(autoBlend) {
				duration = CameraRig.main.Blend(cameraControl.name, 0.0f);
			} else {
				CameraRig.main.Blend(cameraControl.name, 0.0f, blendDuration);
				duration = blendDuration;
			}
			
			if(!cameraAsync) {
				yield return new WaitForSeconds(duration);
			} else {
				yield return new WaitForSeconds(minDuration);
			}
		} else {
			yield return new WaitForSeconds(minDuration);
		}
		
		if(Marker.main != null) {
			Marker.main.Unlock(false);
		}
		OnActionEnd();
		
		if(actor != null) {
			actor.Release();
		}
		
		EventManager.TriggerEvent(releaseEvent);
		OnActionRelease();
	}
	
	/// <summary>
	/// The target is the first of playerPosition, the Actor's modalAlignment, or this transform.
	/// The Marker is dropped one unit from the player toward the target only if no Marker collider
	/// is inside the Actor's trigger or the target lies more than 90 degrees off the player's
	/// facing.
	/// </summary>
	public virtual void TurnPlayerToActor() {
		if(Marker.main != null) {
			NavMeshAgent follower = Marker.main.follower;
		
			Vector3 target;
			if(playerPosition != null) {
				target = playerPosition.position;
			} else if(actor.modalAlignment != null) {
				target = actor.modalAlignment.position;
			} else {
				target = transform.position;
			}
		
			if(!actor.haveMarker || Vector3.Angle(target - follower.transform.position, follower.transform.forward) > 90f) {
				Marker.main.Drop(follower.transform.position + (target - follower.transform.position).normalized, true, false);
			}
		}
		playerReady = true;
	}

	public virtual void MovePlayerToActor() {
		if(Marker.main != null) {
			if(playerPosition) {
				NavMeshAgent follower = Marker.main.follower;

				float distance = Vector3.Distance(follower.transform.position, playerPosition.position);
				float angle = Vector3.Angle(follower.transform.forward, playerPosition.forward);
			
				// Within 1 unit but facing more than 90 degrees away, it only turns. An angle of
				// exactly 90 fails both tests here and falls into the walk branch. Only closer
				// than 1 unit and under 90 degrees counts as ready in place.
				if(distance < 1.0f && angle > 90f) {
					TurnPlayerToActor();
				} else if(!(distance < 1.0f) || !(angle < 90f)) {
					movingPlayer = true;
					Vector3 normal = (playerPosition.position - follower.transform.position);
					normal.Normalize();
					
					if(moveInFront) {
						// Aims one unit behind playerPosition's facing, shifted one unit along the
						// approach direction.
						Marker.main.Drop(playerPosition.position - playerPosition.forward + normal, true, false);
					} else {
						Marker.main.Drop(playerPosition.position, true, false);
					}
				} else {
					playerReady = true;
				}
			}
		} else {
			playerReady = true;
		}
	}
	
	/// <summary>
	/// Unity calls this only while the component is enabled. The Actor enables it just before Lock,
	/// and Actor.Release disables it.
	/// </summary>
	public virtual void Update() {
		if(movingPlayer) {
			NavMeshAgent follower = Marker.main.follower;
			
			if(follower.remainingDistance < minPlayerDistance) {
				// Stop moving, look at the actor
				movingPlayer = false;
				Marker.main.Drop(playerPosition.position, true, true);
				playerReady = true;

				Dispatch();
			}
		}
		
		Dispatch();
	}
	
	public virtual void OnActionStart() {
	}
	
	public virtual void OnActionReady() {
		
	}
	
	public virtual void OnActionEnd() {
	}
	
	public virtual void OnActionRelease() {
	}
	
	/// <summary>
	/// Actor.SetActions uses this to decide which actions get modal icons. debugIgnoreConditions
	/// skips the game-state check.
	/// </summary>
	public virtual bool IsActive {
		get {
			return debugIgnoreConditions || GameStateManager.main.CheckCondition(condition, true);
		}
	}
}
