/// <summary>
/// Platform motion choice: NONE as default 0, HORIZONTAL 1, VERTICAL 2.
/// </summary>
public enum PlatformMoveType { NONE, HORIZONTAL, VERTICAL }
