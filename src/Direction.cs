/// <summary>
/// Steering direction of a car: the side of the screen held, or none.
/// </summary>
public enum Direction
{
    Left,
    Right,
    Straight
}
