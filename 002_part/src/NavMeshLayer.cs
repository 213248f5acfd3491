/// <summary>
/// Navigation mesh layers as bit flags.
/// </summary>
public enum NavMeshLayer
{
  /// <summary>
  /// Each value is a power of two, so layers combine by OR. For example, Default|Jump = 5.
  /// </summary>
  Default = 1,
  NotWalkable = 2,
  Jump = 4,
  Conditional = 8
}
