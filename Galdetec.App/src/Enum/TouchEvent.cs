/*
 * Touch phases: Down, Up and Move.
 */
namespace Galdetec.App.Enum
{
    public enum TouchEvent
    {
        Down,
        Up,
        Move
    }
}
