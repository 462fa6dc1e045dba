/// <summary>
/// The cursors; the order is the order of CameraMover.cursorTextures.
/// </summary>
public enum CursorType
{
    Default,
    Forward,
    Left,
    Right,
    Clockwise,
    CounterClockwise,
    Talk,
    Talking,
    NoEntry
}
