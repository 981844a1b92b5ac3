/// <summary>
/// Three controller modes: Move is 0, Rotate is 1 and ShowHigh is 2.
/// </summary>
public enum ControllerType
{
    Move, Rotate, ShowHigh
}
