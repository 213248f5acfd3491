/*
 * Makes a crater onlooker turn toward the player. When a Player enters the trigger, a switch of
 * both the point of interest and the torso target to the player's head is scheduled after a random
 * 0.1 to 3 second delay. Leaving the trigger schedules the reverse in the same way. LateUpdate
 * smooths the torso's local rotation toward the chosen angles over about one second.
 */
using UnityEngine;

public class MeteorCraterBystander : MonoBehaviour
{
    public Transform defaultTarget;
    public Transform torso;
    public Transform watchTarget;

    [HideInInspector]
    public bool isWatching;

    protected CharacterPointOfInterest poi;
    protected Vector3 turnEulers;
    protected Vector3 turnVelocity;
    protected bool watchDispatched;
    /// <summary>
    /// Limit in degrees on the torso's pitch toward the watch target.
    /// </summary>
    public float watchTurnAngle = 45f;

    private void Start()
    {
        poi = GetComponent<CharacterPointOfInterest>();
        poi.poi = defaultTarget;
        // Random start point, so several bystanders do not idle in step.
        animation["StandingWorkerIdle"].normalizedTime = Random.value;
    }

    private void LateUpdate()
    {
        // LookAt below is used only to read a pitch; the torso rotation is overwritten with
        // turnEulers at the end.
        Vector3 localEulerAngles = torso.localEulerAngles;
        if (isWatching)
        {
            torso.LookAt(watchTarget.position);
            localEulerAngles.x = torso.localEulerAngles.x;
            // Euler angles come back in 0..360; 350 becomes -10, so the clamp to plus or minus
            // watchTurnAngle (default 45) works on a signed pitch.
            if (localEulerAngles.x > 180f)
            {
                localEulerAngles.x = -(360f - localEulerAngles.x);
            }
            localEulerAngles.x = Mathf.Clamp(localEulerAngles.x, -watchTurnAngle, watchTurnAngle);
        }
        else if (localEulerAngles.x > 180f)
        {
            localEulerAngles.x -= 360f;
        }
        // SmoothDamp uses a 1 second smooth time, and turnVelocity carries across frames.
        turnEulers = Vector3.SmoothDamp(turnEulers, localEulerAngles, ref turnVelocity, 1f);
        torso.localEulerAngles = turnEulers;
    }

    private void Watch(Transform t)
    {
        // While a change is pending, further Watch or Unwatch calls are ignored; Unwatch also
        // needs isWatching already set.
        if (!watchDispatched)
        {
            watchDispatched = true;
            StartCoroutine(TimeUtils.Delay(delegate
            {
                watchTarget = t;
                poi.poi = t;
                isWatching = true;
                watchDispatched = false;
            }, Random.Range(0.1f, 3f)));
        }
    }

    private void Unwatch()
    {
        if (isWatching && !watchDispatched)
        {
            watchDispatched = true;
            StartCoroutine(TimeUtils.Delay(delegate
            {
                watchTarget = null;
                poi.poi = defaultTarget;
                isWatching = false;
                watchDispatched = false;
            }, Random.Range(0.1f, 3f)));
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Watch(other.GetComponent<CharacterPointOfInterest>().head);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Unwatch();
        }
    }
}
