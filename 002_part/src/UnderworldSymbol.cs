/// <summary>
/// Defines symbol trigger directions and rotation modes; each enum defaults to its first member.
/// </summary>
public enum UnderworldSymbolTrigger
{
  Clockwise,
  CounterClockwise,
  ClockwiseAndCounterClockwise
}

public enum UnderworldSymbolRotation
{
  Default,
  FaceCamera,
  FaceTruck
}
