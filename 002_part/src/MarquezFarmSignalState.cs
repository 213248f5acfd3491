/// <summary>
/// Three farm signal states; an unset field defaults to Barn, whose value is zero.
/// </summary>
public enum MarquezFarmSignalState
{
  Barn,
  Tune,
  Cave
}
