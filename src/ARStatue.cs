/// <summary>
/// Six states, End through ProductPlaced, valued 0 to 5 in order.
/// </summary>
public enum ARStatue
{
    End, CheckPanelIng, CheckPanelEnd, CantPlace, CanPlace, ProductPlaced
}
