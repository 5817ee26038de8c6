namespace Zenretia.Nest.ViewModels;

public enum MoveDirection
{
    None,
    Up,
    Down,
    Left,
    Right
}

public static class MoveDirectionExtensions
{
    public static (double dx, double dy) UnitVecor(this MoveDirection direction)
    {
        var (dx, dy) = direction switch
        {
            MoveDirection.Up => (0, 1),
            MoveDirection.Down => (0, -1),
            MoveDirection.Left => (-1, 0),
            MoveDirection.Right => (1, 0),
            _ => (0, 0)
        };
        return (dx, dy);
    }
}

public enum RotateDirection
{
    Clockwise,
    CounterClockWise,
}

public static class RotateDirectionExtensions
{
    public static RotateDirection Opposite(this RotateDirection direction)
    {
        return direction == RotateDirection.Clockwise
          ? RotateDirection.CounterClockWise
          : RotateDirection.Clockwise;
    }
}
