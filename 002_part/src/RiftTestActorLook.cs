/*
 * Makes the given actor current, hiding every actor's modal, then clears it through a delayed
 * coroutine.
 */
using UnityEngine;

public class RiftTestActorLook : MonoBehaviour {
	public void OnLook (RiftTestActor actor) {
		RiftTestActor.current = actor;
		StartCoroutine(TimeUtils.Delay(new System.Action(()=>{
			RiftTestActor.current = null;
		}), 1.0f));
	}
}
