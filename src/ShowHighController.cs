/*
 * Lazily creates the single ShowHighController from the XuXian prefab on first Instance access,
 * multiplying its local scale by the scene scale once at creation; showing, placing and following
 * come from the base class.
 */
using UnityEngine;

public class ShowHighController : RotAndHighController<ShowHighController>
{
    public static ShowHighController Instance
    {
        get
        {
            if (RotAndHighController<ShowHighController>.instance == null)
            {
                RotAndHighController<ShowHighController>.instance = Instantiate(Resources.Load<ShowHighController>("Prefabs/XuXian"));
                RotAndHighController<ShowHighController>.instance.transform.localScale *= SceneDataController.Instance.scale;
            }
            return RotAndHighController<ShowHighController>.instance;
        }
    }
}
