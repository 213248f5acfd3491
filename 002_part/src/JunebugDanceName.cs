/// <summary>
/// Names two idle dances and six move dances, numbered from zero in the order shown.
/// </summary>
public enum JunebugDanceName
{
  Idle1,
  Idle2,
  Move1,
  Move2,
  Move3,
  Move4,
  Move5,
  Move6
}
