namespace Galdetec.App.Enum
{
    /// <summary>
    /// Directions a touch line can take, including four diagonals, with None as the zero default.
    /// </summary>
    public enum LineTouch
    {
        None,
        Up,
        Down,
        Left,
        Right,
        In,
        UpLeft,
        UpRight,
        DownLeft,
        DownRight,

    }
}
