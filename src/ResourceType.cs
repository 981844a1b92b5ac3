public enum ResourceType
{
    // OBJZip, ProductItem's name for a model download, is the packed OBJ that ResourceTool.GetResource serves as OBJ.
    OBJ, ImageZip, Image, OBJZip = OBJ
}
