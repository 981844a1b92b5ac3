/*
 * Callback taking an int code and a list of ProductItemData items.
 */
using System.Collections.Generic;

public delegate void OnProductItemCustomDataChange(int code, List<ProductItemData> items);
