/// <summary>
/// Callback taking two ints, num and max.
/// </summary>
public delegate void OneResourceFinish(int num, int max);
