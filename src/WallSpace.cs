/// <summary>
/// Six wall sides valued 0 to 5; None, which is 0, is the default.
/// </summary>
public enum WallSpace
{
    None, Down, Right, Forword, Left, Up
}
