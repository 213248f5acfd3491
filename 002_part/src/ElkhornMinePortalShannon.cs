/*
 * Blends Shannon's phone-holding idle animation and the phone model in and out. CellphoneOn and
 * CellphoneOff only set a target, and LateUpdate eases toward it at 2 units per second, about .5
 * seconds for a full change. The phone starts shown because both the time and the target begin at
 * 1.
 */
using UnityEngine;

public class ElkhornMinePortalShannon : MonoBehaviour {

    public Transform cellphone;

    protected NavMeshAgent agent;
    protected CharacterPlatformMovement platformMovement;
    protected AnimationState idleCellphoneState;
    protected float cellphoneTime;
    protected float cellphoneTarget;

    public void Start() {
        agent = GetComponent<NavMeshAgent>();
        cellphoneTarget = cellphoneTime = 1;
        platformMovement = GetComponent<CharacterPlatformMovement>();
        platformMovement.mobility = 0;
        idleCellphoneState = animation["ElkhornMineShannonIdleCellphone"];
        idleCellphoneState.layer = 11;
        idleCellphoneState.speed = platformMovement.idleAnimationSpeed;
    }

    public void LateUpdate() {
        cellphoneTime = Mathf.MoveTowards(cellphoneTime, cellphoneTarget, Time.deltaTime * 2);
        idleCellphoneState.weight = Lerp.EaseInOut(0, 1, cellphoneTime, 0, 1);
        cellphone.localScale = Vector3.one * Lerp.EaseInOut(0, 1, cellphoneTime, .25f, 0);
    }

    public void CellphoneOn() {
        cellphoneTarget = 1;
    }

    public void CellphoneOff() {
        cellphoneTarget = 0;
    }

}
