/// <summary>
/// Three size kinds valued 0 to 2; Sku_Spu, which is 0, is the default.
/// </summary>
public enum SizeType
{
    Sku_Spu, Specification, Box
}
