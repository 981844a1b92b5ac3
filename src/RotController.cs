/*
 * Runs the singleton rotation handle for the selected object. The handle is built from the Tube001
 * prefab on first Instance access, and its original scale is recorded then. Each frame, while a
 * target is set and the pointer is not over UI, a press that raycasts onto this handle locks
 * ProductsController and highlights the arrow. Dragging then spins the target about its local Y
 * axis, and the release records a RotateBehaviour holding the old and new rotation. ChooseJiantou
 * picks a flat or upright arrow from the camera angle and turns the root toward the camera.
 */
using System;
using UnityEngine;
public partial class RotController : RotAndHighController<RotController>
{
    public Vector3 originscale;
    private Quaternion oldrot;

    public static RotController Instance {
        get {
            if (RotAndHighController<RotController>.instance == null)
            {
                RotController.instance = Instantiate(Resources.Load<RotController>("Prefabs/Tube001"));
                RotController.instance.originscale = RotController.instance.transform.localScale;
            }
            return RotController.instance;
        }
    }

    public LayerMask layer;
    public Transform target;
    public Transform jiantou;
    public bool pointerDown;
    /// <summary>
    /// 初始化按钮初始位置
    /// </summary>
    /// <param name="visiable">是否显示</param>
    /// <param name="action">初始位置</param>
    public override void InitPosition(bool visiable, Action<Transform> action)
    {
        base.InitPosition(visiable, action);
        ChooseJiantou();
    }
    public override void ExecuteFollowFunction()
    {
        base.ExecuteFollowFunction();
        ChooseJiantou();
    }
    void ChooseJiantou()
    {
        if (target)
        {
            var dis = Camera.main.transform.position - transform.position;
            // The angle between the camera vector and its projection onto the handle's plane is
            // under 10 degrees when the camera looks at the handle nearly edge-on. The upright
            // arrow is then shown, and the collider is made 200 tall so it can still be hit.
            if (Vector3.Angle(dis, Vector3.ProjectOnPlane(dis, transform.up)) < 10)
            {
                transform.Find("jiantou").Find("Line2029253916shu").gameObject.SetActive(true);
                transform.Find("jiantou").Find("Line2029253916").gameObject.SetActive(false);
                var size = transform.GetComponent<BoxCollider>().size;
                transform.GetComponent<BoxCollider>().size = new Vector3(size.x, 200, size.z);
                jiantou = transform.Find("jiantou").Find("Line2029253916shu");
            }
            else
            {
                transform.Find("jiantou").Find("Line2029253916shu").gameObject.SetActive(false);
                transform.Find("jiantou").Find("Line2029253916").gameObject.SetActive(true);
                var size = transform.GetComponent<BoxCollider>().size;
                // A collider height of 0 leaves the flat arrow only its x and z extent to be
                // clicked.
                transform.GetComponent<BoxCollider>().size = new Vector3(size.x, 0, size.z);
                jiantou = transform.Find("jiantou").Find("Line2029253916");
            }
            var dir = Camera.main.transform.position - transform.position;
            // The y component is zeroed so the root turns toward the camera only horizontally and
            // stays upright.
            transform.root.forward = new Vector3(dir.x, 0, dir.z);
        }
    }
    void Update()
    {
        // Input is ignored while the pointer is over UI; a drag is then let go as on release
        // (input given back, arrow reset), but dropped with no undo entry.
        if (target != null && !ZheDang.Instance.CheckGuiRaycastObjects())
        {
            if (Input.GetMouseButtonDown(0))
            {
                PointerDown();
                // The rotation is captured on every press, but it is used only if the press hit
                // the handle.
                this.oldrot = target.rotation;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (pointerDown)
                {
                    RotateBehaviour rotateBehaviour = new RotateBehaviour();
                    // The first callback puts the object back at the rotation it had on press; the
                    // second reapplies the rotation it had on release.
                    rotateBehaviour.Init(target, this.oldrot, target.rotation,
                        (obj, oldrot, newrot) => { obj.rotation = oldrot; },
                        (obj, oldrot, newrot) => { obj.rotation = newrot; }
                        );
                }
                PonterUp();
            }
            else if (pointerDown && Input.GetMouseButton(0))
            {
                // Example: a Mouse X of 0.4 gives a speed of -2, a turn of -2 degrees about local
                // Y.
                Pointer(Input.GetAxis("Mouse X") * -1 * 5);
            }
        }
        else
        {
            if (pointerDown) PonterUp();
            pointerDown = false;
        }
    }
    public void Pointer(float speed)
    {
        target.localRotation *= Quaternion.Euler(new Vector3(0, speed, 0));
        // The arrow turns along with the target during the drag and is set back to zero in
        // PonterUp.
        transform.Find("jiantou").localRotation *= Quaternion.Euler(new Vector3(0, speed, 0));
    }
    public void PonterUp()
    {
        pointerDown = false;
        // Re-enables ProductsController and restores the arrow to its idle cyan.
        ProductsController.Instance.execute = true;
        if (jiantou)
        {
            jiantou.GetComponent<MeshRenderer>().material.color = new Color(0.11f, 0.88f, 0.97f);
        }
        transform.Find("jiantou").localRotation = Quaternion.Euler(Vector3.zero);
    }
    public void PointerDown()
    {
        // The mouse position passes through ScreenVectorChange before the ray is built. The ray
        // range scales with the scene scale, and only this handle's own collider on the given
        // layer counts.
        Ray ray = Camera.main.ScreenPointToRay(SceneDataController.Instance.ScreenVectorChange(Input.mousePosition));
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo, 100 * SceneDataController.Instance.scale, layer))
        {
            if (hitInfo.collider.gameObject == gameObject)
            {
                // ProductsController is paused while dragging, and the arrow is lightened to show
                // it is active.
                ProductsController.Instance.execute = false;
                if (jiantou)
                {
                    jiantou.GetComponent<MeshRenderer>().material.color = new Color(0.34f, 1, 1);
                }
                pointerDown = true;
            }
        }
    }
}
