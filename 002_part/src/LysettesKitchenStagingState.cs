/// <summary>
/// Three kitchen staging states; an unset field defaults to Memory, whose value is zero.
/// </summary>
public enum LysettesKitchenStagingState
{
  Memory,
  Overview,
  Waiting
}
