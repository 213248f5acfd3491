using UnityEngine;
/// <summary>
/// Start and every update read the agent without a null check, so the component must exist.
/// </summary>
[RequireComponent (typeof (NavMeshAgent))]
public class CharacterLedgeMovement : MonoBehaviour {
//Information about the agent for tracking.
protected NavMeshAgent agent;
// State of this agent.
protected State state;
// Animation time
protected float time;
// Current velocity - for drop jump translation.
protected Vector3 velocity;
// Desired velocity - for passing to the animation.
protected Vector3 desiredVelocity;
// Start position of the animation
protected Vector3 startPosition;
// End position of the animation
protected Vector3 endPosition;
// Animation start rotation
protected Quaternion startRotation;
// Animation end rotation
protected Quaternion endRotation;
// Velocity of falling
protected float dropVelocity;
// Animation names.
protected AnimationState walkState;
protected AnimationState runState;
protected AnimationState dropState;
protected AnimationState landState;
protected AnimationState jumpState;
protected AnimationState climbState;
// Epsilon for arriving at animation start positions - 10cm is fine.
static float epsilon = 0.1f;
/// <summary>
/// Find all the required components, and get the animations to do interpolation.
/// </summary>
public virtual void Start () {
agent = GetComponent<NavMeshAgent>();
// Clips are matched by name suffix, and a later match overwrites an earlier one. If no clip ends
// in LedgeDrop, LedgeLand, LedgeJump or LedgeClimb, its field stays null and the layer assignments
// below throw.
foreach (AnimationState a in animation) {
if (a.name.EndsWith ("Walk"))
walkState = a;
if (a.name.EndsWith ("Run"))
runState = a;
if (a.name.EndsWith ("LedgeDrop"))
dropState = a;
if (a.name.EndsWith ("LedgeLand"))
landState = a;
if (a.name.EndsWith ("LedgeJump"))
jumpState = a;
if (a.name.EndsWith ("LedgeClimb"))
climbState = a;
}
// Layer 20 puts the ledge clips above the walk and run clips, so the ledge clip wins while it is
// blended in.
dropState.layer = 20;
landState.layer = 20;
jumpState.layer = 20;
climbState.layer = 20;
}
/// <summary>
/// Apply a simple state machine.
/// </summary>
public virtual void Update () {
switch (state) {
case State.Inactive:
UpdateInactive ();
break;
case State.PreDrop:
UpdatePreDrop ();
break;
case State.StartDrop:
UpdateStartDrop ();
break;
case State.Drop:
UpdateDrop ();
break;
case State.Land:
UpdateLand ();
break;
case State.PreJump:
UpdatePreJump ();
break;
case State.Jump:
UpdateJump ();
break;
case State.Climb:
UpdateClimb ();
break;
}
}
/// <summary>
/// We are doing nothing, but we may have just started... so check.
/// </summary>
protected virtual void UpdateInactive () {
if (agent.isOnOffMeshLink) {
if (agent.currentOffMeshLinkData.linkType == OffMeshLinkType.LinkTypeManual) {
if (agent.currentOffMeshLinkData.offMeshLink.name.StartsWith ("Ledge")) {
// The higher end of the link always becomes startPosition and the lower end endPosition. This
// holds whichever way the link is crossed, so "start" means top for both drops and jumps.
if (agent.currentOffMeshLinkData.startPos.y > agent.currentOffMeshLinkData.endPos.y) {
startPosition = agent.currentOffMeshLinkData.startPos;
endPosition = agent.currentOffMeshLinkData.endPos;
} else {
startPosition = agent.currentOffMeshLinkData.endPos;
endPosition = agent.currentOffMeshLinkData.startPos;
}
Vector3 dir = endPosition - startPosition;
dir.y = 0.0f;
dir.Normalize ();
startRotation = transform.rotation;
// The top point is pushed 0.1 units horizontally toward the bottom, past the lip. dir is flattened
// and normalised, so the shift is exactly epsilon.
startPosition += dir * epsilon;
float sd = Mathf.Abs (transform.position.y - startPosition.y);
float ed = Mathf.Abs (transform.position.y - endPosition.y);
// From here this script owns the transform until CompleteOffMeshLink hands it back.
agent.updatePosition = false;
agent.updateRotation = false;
if (sd < ed) {
// We are nearer the top of the ledge, so it's a drop.
dropState.enabled = true;
dropState.layer = 20;
dropState.speed = 0;
dropState.weight = 0;
endRotation = Quaternion.LookRotation (dir);
state = State.PreDrop;
} else {
// We are nearer the bottom of the ledge, so it's a jump.
jumpState.enabled = true;
jumpState.layer = 20;
jumpState.speed = 0;
jumpState.weight = 0;
endRotation = Quaternion.LookRotation (-dir);
state = State.PreJump;
}
} else {
// The agent velocity is kept so that SmoothDamp in the pre-states starts from the current motion
// instead of from rest.
velocity = agent.velocity;
desiredVelocity = agent.desiredVelocity;
}
} else {
velocity = agent.velocity;
desiredVelocity = agent.desiredVelocity;
}
} else {
velocity = agent.velocity;
desiredVelocity = agent.desiredVelocity;
}
}
/// <summary>
/// We are transitioning to the start position.
/// </summary>
protected virtual void UpdatePreDrop () {
transform.position = Vector3.SmoothDamp (transform.position, startPosition, ref velocity, 0.3f);
// Distance is clamped to 1, so blending only begins within 1 unit. At 0.5 units away the weight is
// 0.5 and normalizedTime is 0.125. The state advances once within epsilon.
float f = Mathf.Clamp01 (Vector3.Distance (transform.position, startPosition));
transform.rotation = Quaternion.Slerp (startRotation, endRotation, 1.0f - f);
dropState.weight = 1.0f - f;
dropState.normalizedTime = 0.25f - f * 0.25f;
if (f < epsilon) {
time = 0.25f;
dropState.weight = 1;
state = State.StartDrop;
}
}
/// <summary>
/// We are animating to start the drop.
/// </summary>
protected virtual void UpdateStartDrop () {
// The drop clip runs from 0.25 to 0.5 in real time, taking 0.25 s.
time = Mathf.MoveTowards (time, 0.5f, Time.deltaTime);
transform.rotation = endRotation;
dropState.normalizedTime = time;
if (Mathf.Approximately (time, 0.5f)) {
dropVelocity = 0.0f;
state = State.Drop;
}
}
/// <summary>
/// We are currently in the second half of the animation, we are dropping!
/// </summary>
protected virtual void UpdateDrop () {
Vector3 pos = transform.position;
// The fall stops 2 units above the bottom, and the last 2 units are covered by the snap at the
// end. For a top at y=5 and a bottom at y=0, pos.y=3.5 gives t = 1 - 1.5/3 = 0.5.
float targetHeight = endPosition.y + 2.0f;
dropVelocity -= 9.8f * Time.deltaTime;
pos.y += dropVelocity * Time.deltaTime;
if (pos.y <= targetHeight)
pos.y = targetHeight;
float t = 1.0f - ((pos.y - targetHeight) / (startPosition.y - targetHeight));
pos.x = Mathf.Lerp (startPosition.x, endPosition.x, t);
pos.z = Mathf.Lerp (startPosition.z, endPosition.z, t);
dropState.normalizedTime = Lerp.Linear (0.5f, 1.0f, t, 0, 1);
transform.position = pos;
transform.rotation = endRotation;
// The exact comparison works because clamping sets pos.y to targetHeight, which makes t exactly 1.
if (t == 1.0f) {
transform.position = endPosition;
dropState.enabled = false;
// Start the animation immediately.
animation.Play (landState.name);
// Sampling applies the landing pose this frame, so no frame shows the old pose.
animation.Sample ();
landState.weight = 0.5f;
state = State.Land;
}
}
/// <summary>
/// We are transitioning to form continuous movement.
/// </summary>
protected virtual void UpdateLand () {
// Landing lasts one frame and then returns control to the agent.
transform.rotation = endRotation;
state = State.Inactive;
// Just incase the clip loops.
walkState.normalizedTime = 0.25f;
runState.normalizedTime = 0.25f;
// The link is completed before the agent updates are turned back on, so the agent resumes from the
// link end.
agent.CompleteOffMeshLink ();
agent.updatePosition = true;
agent.updateRotation = true;
}
/// <summary>
/// We are transitioning to the start position of the jump.
/// </summary>
protected virtual void UpdatePreJump () {
// A jump first settles at the bottom point, which is endPosition.
transform.position = Vector3.SmoothDamp (transform.position, endPosition, ref velocity, 0.3f);
float f = Mathf.Clamp01 (Vector3.Distance (transform.position, endPosition));
transform.rotation = Quaternion.Slerp (startRotation, endRotation, 1.0f - f);
jumpState.weight = 1.0f - f;
jumpState.normalizedTime = 0.25f - f * 0.25f;
if (f < epsilon) {
time = 0;
jumpState.weight = 1;
state = State.Jump;
}
}
/// <summary>
/// We are currently in the second half of the animation, we are jumping up!
/// </summary>
protected virtual void UpdateJump () {
// Move up by doing a jump
Vector3 pos = transform.position;
// The rate scales with ledge height, so a 4-unit ledge takes 0.25 s and taller ledges are quicker.
time = Mathf.MoveTowards (time, 1.0f, Time.deltaTime * (startPosition.y - endPosition.y));
pos.y = Mathf.Lerp (endPosition.y, startPosition.y - 2.0f, time);
pos.x = Lerp.EaseOut (endPosition.x, startPosition.x, time, 0, 1);
pos.z = Lerp.EaseOut (endPosition.z, startPosition.z, time, 0, 1);
// The arc adds 0 at time 0 and 1, and a peak of 0.25 at time 0.5.
pos.y += (1.0f - Mathf.Pow (2 * time - 1.0f, 2.0f)) * 0.25f;
jumpState.normalizedTime = Mathf.Lerp (0.25f, 1.0f, time);
transform.position = pos;
transform.rotation = endRotation;
// MoveTowards returns the target exactly, so the equality test ends this state.
if (time == 1.0f) {
// Snaps up to the nudged top point while the climb clip covers the gap.
transform.position = startPosition;
jumpState.enabled = false;
// Start the animation immediately.
animation.Play (climbState.name);
animation.Sample ();
climbState.weight = 1;
time = 0;
state = State.Climb;
}
}
/// <summary>
/// We are currently in the second half of the animation, we are climbing up!
/// </summary>
protected virtual void UpdateClimb () {
// The climb lasts 1 s without moving the transform.
time = Mathf.MoveTowards (time, 1.0f, Time.deltaTime);
if (time == 1.0f) {
climbState.weight = 0.5f;
transform.rotation = endRotation;
state = State.Inactive;
walkState.normalizedTime = 0.25f;
runState.normalizedTime = 0.25f;
agent.CompleteOffMeshLink ();
agent.updatePosition = true;
agent.updateRotation = true;
}
}
/// <summary>
/// Which state we're in.
/// </summary>
protected enum State {
Inactive,
PreDrop,
PreJump,
StartDrop,
Drop,
Jump,
Climb,
Land,
}
}
