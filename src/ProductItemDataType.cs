// Sku, the default, is a plain product; Sku_Spu is resolved to its Spu through the sku_base section.
public enum ProductItemDataType
{
    Sku, Spu, Sku_Spu
}
