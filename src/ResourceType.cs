public enum ResourceType
{
    // A model archive is the OBJ text (LZ-string) and downloads as OBJ does.
    OBJ, ImageZip, Image, OBJZip = OBJ
}
