/// <summary>
/// The saw end that the saw turns round; SawController casts PivotIndex % 2 to it.
/// </summary>
public enum SawPivotState
{
    Left = 0,
    Right = 1
}
