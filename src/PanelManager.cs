/*
 * Holds a static reference to the product panel holder.
 */
using UnityEngine;

public class PanelManager : MonoBehaviour {

    public static PanelManager Instance;

    //product panel
    public ProductPanel productPanel;
    
    void Start () {
        // Instance is set in Start, so anything reading it earlier sees null.
        Instance = this;
    }
    
}
