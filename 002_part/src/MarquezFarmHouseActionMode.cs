/// <summary>
/// Two house action modes; an unset field defaults to Enter, whose value is zero.
/// </summary>
public enum MarquezFarmHouseActionMode
{
  Enter,
  Exit
}
