/**
 * File containing enumeration of supported gesture
 * blending/cross-fading modes.
 * */

/**
 * This enumeration contains supported options for gesture
 * blending mode (aka manner in which cross-fading should
 * be handled).
 *
 * @see Gesture
 * @see GestureManager
 * */
public enum GestureBlendMode
{
  /// <summary>
  /// Off is zero, so an unset blend mode means no cross-fading.
  /// </summary>
  Off,
  Auto,
  Blend,
  BlendManual
}
