/// <summary>
/// Directions modals may slide.
/// </summary>
public enum ModalLocking
{
  /// <summary>
  /// None is explicitly zero, so a default value allows no sliding in any direction.
  /// </summary>
  None = 0,
  Horizontal,
  Vertical,
  All
}


/// <summary>
/// Standard modal placement directions.
/// </summary>
public enum ModalPlacement
{
  Above,
  Below,
  Left,
  Right
}
