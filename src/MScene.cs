/// <summary>
/// Three scenes, each carrying its scene name in a StringValue attribute.
/// </summary>
public enum MScene
{
    [StringValue("Loading")] Loading,
    [StringValue("BoxTest")] BoxTest,
    [StringValue("WeldadexAR")] WeldadexAR
}
