using System;
using UnityEngine;
public class CharacterManager : MonoBehaviour {
/// <summary>
/// The agent can just look at the camera or it can look at something else.
/// </summary>
public Transform focus;
/// <summary>
/// The NavMeshAgent representing this character.
/// </summary>
[HideInInspector]
public NavMeshAgent agent;
/// <summary>
/// The platform movement script.
/// </summary>
[HideInInspector]
public CharacterPlatformMovement platform;
/// <summary>
/// The point of interest script.
/// </summary>
[HideInInspector]
public CharacterPointOfInterest poi;
/// <summary>
/// The follower script.
/// </summary>
[HideInInspector]
public CharacterFollower follower;
/// <summary>
/// The target that we're trying to move to.
/// </summary>
[HideInInspector]
public Transform target;
/// <summary>
/// The target movement position.
/// </summary>
[HideInInspector]
public Vector3 targetPosition;
/// <summary>
/// The target movement forward direction.
/// </summary>
[HideInInspector]
public Vector3 targetForward;
/// <summary>
/// The target action to execute on reaching our move target.
/// </summary>
[HideInInspector]
public Action targetAction;
/// <summary>
/// Are we currently moving?
/// </summary>
[HideInInspector]
public bool isMoving;
/// <summary>
/// Are we moving to the destination - with leeway away from blocking obstacles?
/// </summary>
[HideInInspector]
public bool movingToDestinationLeeway;
/// <summary>
/// Are we moving to the destination, within the leeway bounds?
/// </summary>
[HideInInspector]
public bool movingToDestination;
/// <summary>
/// Are we applying the final movement position/rotation?
/// </summary>
[HideInInspector]
public bool applyingFinalPosition;
[HideInInspector]
public bool applyingFinalRotation;
// For applying the final rotation.
protected Quaternion startRotation;
protected Quaternion endRotation;
protected float rotationDuration;
protected float rotationTime;
// Used to temporarily store the platform's settings.
protected float platformMobility;
protected bool platformAutoRotate;
protected bool poiManual;
protected float lastRemainingDistance;
protected float timeSpentNotMoving;
/// <summary>
/// How long we can wait without any movement before assuming we've failed to move.
/// </summary>
public static float moveToTimeout = 5.0f;
/// <summary>
/// How close do we have to be to the destination to be considered "close enough".
/// </summary>
public float minDistance = 0.5f;
/// <summary>
/// How much do we have to be off angle to be considered incorrect.
/// </summary>
public float minAngle = 5.0f;
/// <summary>
/// How much can we cut corners by?
/// </summary>
public float leeway = 0.5f;
/// <summary>
/// Overall linear speed (moves faster when turning).
/// </summary>
public float linearSpeed = 1.0f;
/// <summary>
/// Max angular speed.
/// </summary>
public float angularSpeed = 5.0f;
/// <summary>
/// Setup links to the other components.
/// </summary>
public void Awake ()
{
// Get the navmesh agent.
agent = GetComponent<NavMeshAgent>();
// Get the various behaviour components.
platform = GetComponent<CharacterPlatformMovement>();
poi = GetComponent<CharacterPointOfInterest>();
follower = GetComponent<CharacterFollower>();
}
/// <summary>
/// Apply additional logic depending on which additional components we have.
/// </summary>
public void Update ()
{
// If we have a platform component, we can control its velocity.
float distance = float.PositiveInfinity;
// idleFactor returns to 1 every frame unless the final-rotation branch lowers it again.
if (platform != null) {
platform.idleFactor = 1.0f;
}
// Update our moving to destination.
if (movingToDestination) {
// When not moving to the destination, distance stays infinite, so the arrival branch below cannot
// fire.
distance = Vector3.Distance(transform.position, targetPosition);
// Update our destination
agent.SetDestination(targetPosition);
}
// Only one branch runs per frame. The phases chain across frames: leeway, then destination, then
// final position, then final rotation.
if (movingToDestinationLeeway && agent.remainingDistance < minDistance) {
// The remaining distance is the point we are at.
movingToDestinationLeeway = false;
targetPosition = PointToNavMesh(targetPosition);
agent.SetDestination(targetPosition);
movingToDestination = true;
} else if (movingToDestination && distance < minDistance) {
// We are at the actual destination.
movingToDestination = false;
// The agent is stopped so that only the MoveTowards below moves the transform.
agent.Stop();
applyingFinalPosition = true;
} else if (applyingFinalPosition) {
// We're applying the final movement position.
transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * linearSpeed);
distance = Vector3.Distance(transform.position, targetPosition);
if (distance < minDistance) {
// We've gotten within the leeway to interpolate the rotation.
applyingFinalPosition = false;
applyingFinalRotation = true;
// Setup the interpolation.
startRotation = Quaternion.LookRotation(transform.forward);
endRotation = Quaternion.LookRotation(targetForward);
// The duration is one second per 180 degrees, so 90 degrees takes 0.5 s. A zero angle divides to
// infinity, and MoveTowards then finishes in one frame.
rotationDuration = Vector3.Angle(transform.forward, targetForward) / 180.0f;
rotationTime = 0.0f;
}
} else if (applyingFinalRotation) {
// Progress the rotation interpolation.
rotationTime = Mathf.MoveTowards(rotationTime, 1.0f, Time.deltaTime / rotationDuration);
transform.forward = Quaternion.Lerp(startRotation, endRotation, Lerp.EaseInOut(0.0f, 1.0f, rotationTime, 0.0f, 1.0f)) * Vector3.forward;
// This equals 1 - 0.5·sin(πt). It is 1 at the start and end and dips to 0.5 halfway through the
// turn.
platform.idleFactor = Mathf.Cos(rotationTime * Mathf.PI + Mathf.PI / 2.0f) * 0.5f + 1.0f;
if (rotationTime == 1.0f) {
// We're done.
applyingFinalRotation = false;
// Restore the settings from the platform.
platform.idleFactor = 1.0f;
platform.autoRotate = platformAutoRotate;
// Set our destination to our current position, so we don't wander off.
agent.SetDestination(transform.position);
isMoving = false;
// Dispatch our callback.
Dispatch();
}
}
if (isMoving) {
// This runs through all phases. The 5 s timeout exceeds the longest final turn of 1 s.
ApplyMoveToWorkaround();
}
}
/// <summary>
/// Projects the given point onto the navmesh when it is within the leeway distance.
/// </summary>
public Vector3 PointToNavMesh (Vector3 p)
{
NavMeshHit hit;
Vector3 tmpPos = transform.position;
// The agent is enabled temporarily for the raycast. The position is saved and restored in case
// enabling it moved the transform.
bool old = agent.enabled;
if (!old) agent.enabled = true;
// Point to navmesh.
float distance = Vector3.Distance(transform.position, p);
Vector3 movePoint;
// Points farther than leeway, or blocked from the agent, are returned unchanged. Only near,
// reachable points take the navmesh hit position.
if (distance > leeway) {
movePoint = p;
} else if (agent.Raycast(p, out hit)) {
movePoint = p;
} else {
movePoint = hit.position;
}
agent.enabled = old;
if (!old) transform.position = tmpPos;
return (movePoint);
}
/// <summary>
/// Move to the given target.
/// </summary>
public void MoveTo (Transform t, Action a = null)
{
target = t;
_MoveTo (t.position, t.forward, a);
}
/// <summary>
/// Move to the given position and rotation.
/// </summary>
public void MoveTo (Vector3 pos, Vector3 dir, Action a = null)
{
_MoveTo (pos, dir, a);
}
protected void _MoveTo (Vector3 pos, Vector3 dir, Action a = null)
{
// Set the target move.
targetAction = a;
// Set the position.
targetPosition = PointToNavMesh(pos);
// Set the rotation taking into account auto-rotation.
targetForward = platform.AutoRotateDirection(dir);
// Work out whether we're already close enough.
float d = Vector3.Distance(transform.position, targetPosition);
float angle = Vector3.Angle(transform.forward, targetForward);
// A move starts only if the character is too far away or off by more than minAngle. Otherwise the
// callback fires at once.
if (d > minDistance || angle > minAngle) {
// Start moving.
movingToDestination = true;
agent.SetDestination(targetPosition);
// Reset the platform parameters to prevent snapping.
if (!isMoving) platformAutoRotate = platform.autoRotate;
platform.autoRotate = false;
// Save inital parameters for the move to (workaround).
timeSpentNotMoving = 0.0f;
// This is the baseline for stall detection.
lastRemainingDistance = agent.remainingDistance;
// We're moving!
isMoving = true;
} else {
// We're already there!
Dispatch();
}
}
/// <summary>
/// This method applys a workaround to the pathfinding bug where the remaining distance gets stuck when approaching unreachable destinations.
/// </summary>
protected void ApplyMoveToWorkaround ()
{
float delta = Mathf.Abs(agent.remainingDistance - lastRemainingDistance);
// A change under 1 mm counts as standing still. Time accumulates in seconds and resets on any
// movement.
if (delta < 0.001f) {
// We haven't moved - fallback.
timeSpentNotMoving += Time.deltaTime;
if (timeSpentNotMoving > moveToTimeout) {
// Stop moving to destination.
movingToDestinationLeeway = false;
movingToDestination = false;
applyingFinalPosition = false;
applyingFinalRotation = false;
// Snap to position.
agent.enabled = false;
transform.position = targetPosition;
transform.forward = targetForward;
agent.enabled = true;
// Restore the settings from the platform.
platform.idleFactor = 1.0f;
platform.autoRotate = platformAutoRotate;
// We're not moving any more.
isMoving = false;
// Dispatch our callback.
Dispatch();
}
} else {
// We've moved.
timeSpentNotMoving = 0.0f;
}
lastRemainingDistance = agent.remainingDistance;
}
/// <summary>
/// Snaps to the given position and rotation (no navmesh pointing or interpolation).
/// </summary>
public void SnapTo (Transform t, bool autorotate = true)
{
target = t;
_SnapTo (t.position, t.forward, autorotate);
}
/// <summary>
/// Snaps to the given position and rotation (no navmesh pointing or interpolation).
/// </summary>
public void SnapTo (Vector3 pos, Vector3 dir, bool autorotate = true)
{
_SnapTo (pos, dir, autorotate);
}
protected void _SnapTo (Vector3 pos, Vector3 dir, bool autorotate = true)
{
// Work out whether this is a navmesh position.
NavMeshHit hit;
// An unblocked raycast means the target lies on the navmesh, and hit.position is used.
if (agent.Raycast(pos, out hit)) {
// It's probably not.
targetPosition = pos;
} else {
// It's a navmesh position
targetPosition = hit.position;
}
// Clear our target action.
targetAction = null;
// Set the rotation taking into account auto-rotation.
if (autorotate) {
targetForward = platform.AutoRotateDirection(dir);
} else {
targetForward = dir;
}
// Actually move.
agent.enabled = false;
transform.position = targetPosition;
transform.forward = targetForward;
agent.enabled = true;
}
/// <summary>
/// Look at the given target.
/// </summary>
public void LookAt (Transform t)
{
// The previous manual flag is kept for ClearLook to restore.
poiManual = poi.manual;
poi.manual = true;
poi.poi = t;
}
/// <summary>
/// Follow the specified character.
/// </summary>
public void Follow (CharacterManager c)
{
if (follower != null) {
follower.target = c.agent;
}
}
/// <summary>
/// Force the mobility of this character.
/// </summary>
public void SetMobility (float m)
{
// The previous mobility is kept for ClearMobility to restore.
platformMobility = platform.mobility;
platform.mobility = m;
}
/// <summary>
/// Clear the move state.
/// </summary>
public void ClearMove ()
{
isMoving = false;
movingToDestinationLeeway = false;
movingToDestination = false;
applyingFinalPosition = false;
applyingFinalRotation = false;
agent.Stop();
}
/// <summary>
/// Clear the look target.
/// </summary>
public void ClearLook ()
{
poi.poi = null;
poi.manual = poiManual;
}
/// <summary>
/// Clear the follow state.
/// </summary>
public void ClearFollow ()
{
if (follower != null) {
follower.target = null;
}
}
/// <summary>
/// Clear the mobility request.
/// </summary>
public void ClearMobility ()
{
platform.mobility = platformMobility;
}
/// <summary>
/// Reset this character to a default state.
/// </summary>
public void Reset ()
{
target = null;
targetPosition = transform.position;
targetForward = transform.forward;
targetAction = null;
isMoving = false;
movingToDestinationLeeway = false;
movingToDestination = false;
applyingFinalPosition = false;
applyingFinalRotation = false;
// Stop is only called on an enabled agent.
if (agent.enabled) {
agent.Stop();
}
}
/// <summary>
/// Call the assigned delegate (should only call once to ensure that termination states all get reset).
/// </summary>
protected void Dispatch ()
{
Action action = targetAction;
// The action is cleared before the call, so a later Dispatch does not run it again.
targetAction = null;
if (action != null) {
action();
}
}
}
