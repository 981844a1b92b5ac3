/// <summary>
/// Three sides valued 0 to 2; Left, which is 0, is the default.
/// </summary>
public enum WhichSide
{
    Left, Right, Center
}
