/// <summary>
/// The screen corner where FPSCounter draws its two lines.
/// </summary>
public enum FPSCounterAnchor
{
  TopLeft,
  BottomLeft
}
