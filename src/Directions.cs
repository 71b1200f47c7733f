/// <summary>
/// Screen directions of a swipe or a point; each names the finger's clips (Swipe_Up, Point_Left...).
/// </summary>
public enum Directions
{
        Left,
        Right,
        Up,
        Down
}
