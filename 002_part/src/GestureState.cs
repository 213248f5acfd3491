/**
 * File containing enumeration of states a gesture
 * to which may be belong.
 */

/**
 * This enumeration contains all possible states a gesture
 * may belong to during its lifetime from initiation
 * to completion of playback.
 *
 * @see Gesture
 */
public enum GestureState
{
  /// <summary>
  /// Inactive is zero, so an unset gesture state reads as inactive.
  /// </summary>
  Inactive,
  InClip,
  MainClipOnce,
  MainClipLoop,
  OutClip
}
