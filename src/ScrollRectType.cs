/// <summary>
/// Four scroll rect kinds, valued 0 to 3 in the order listed.
/// </summary>
public enum ScrollRectType
{
    Main_M, Assistant_CM, Main_INFT, Assistant_INCH
}
