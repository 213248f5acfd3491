/**
 * File containing enumeration of states a character follower
 * be in.
 * */

/**
 * Enumeration of possible states a character follower may be in.
 *
 * @see CharacterFollower
 */
public enum CharacterFollowerState
{
  /// <summary>
  /// Idling is zero, so an unassigned state field reads as Idling.
  /// </summary>
  Idling,
  Following,
  Avoiding
}
