public enum ResourceType
{
    OBJ, ImageZip, Image, OBJZip
}
