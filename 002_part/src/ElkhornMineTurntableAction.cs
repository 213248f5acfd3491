/*
 * A dialog action that locks the player and fetches the tram onto the turntable with input
 * disabled. Update marks the player ready and dispatches each frame the tram is within .01 of its
 * target, and OnActionEnd resets the driver's look bias.
 */
using UnityEngine;

public class ElkhornMineTurntableAction : DialogAction {

    public ElkhornMineTurntable turntable;
    public ElkhornMineTramCharacter driver;

    public override void Lock() {
        if (actor == null) {
            actor = GetComponent<Actor>();
        }
        cameraReady = false;
        playerReady = false;
        turntable.FetchTram(true);
        Marker.main.Lock();
        StartCoroutine(OnLock());
        OnActionStart();
    }

    public override void Update() {
        if (turntable.tram.distanceToTarget < .01f) {
            driver.lookDirectionBias = 1;
            playerReady = true;
            Dispatch();
        }
    }

    public override void OnActionEnd() {
        driver.lookDirectionBias = 0;
    }

}
