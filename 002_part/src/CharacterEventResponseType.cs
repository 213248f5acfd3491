/// <summary>
/// Lists four character responses and then a Clear value for each, in the same order.
/// </summary>
public enum CharacterEventResponseType
{
  MoveTo,
  LookAt,
  Follow,
  WalkOnly,

  ClearMove,
  ClearLook,
  ClearFollow,
  ClearWalkOnly
}
