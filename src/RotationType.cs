/// <summary>
/// Turn of a twist; each names the finger's Twist_ clip.
/// </summary>
public enum RotationType
{
        ClockWise,
        CounterClockWise
}
