/// <summary>
/// Four event keys, OnReturnErr through OnProductPanelClose, valued 0 to 3.
/// </summary>
public enum EventKey
{
    OnReturnErr, OnRelatedGoodstItemSelect, OnFirstTipClose, OnProductPanelClose
}
