/// <summary>
/// Six category kinds, Module through Some, valued 0 to 5.
/// </summary>
public enum CategoryType
{
    Module, Brand, Function, LifeStyle, Search, Some
}
