/// <summary>
/// Eight shuttle states for walking, mounting, riding and dismounting; an unset value defaults to
/// WalkApproaching.
/// </summary>
public enum DistilleryShuttleState
{
  WalkApproaching,
  Walk,
  MountPending,
  MountApproaching,
  Mount,
  Riding,
  DismountPending,
  Dismount
}
