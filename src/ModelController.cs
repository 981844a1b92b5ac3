/*
 * Drives one on-screen handle for the selected product, in one of three modes set by
 * controllerType: dragging raises or lowers the product, dragging spins it, or a vertical line is
 * drawn from the product down to the floor. The selection callback shows, hides and places the
 * handle's root. Update then turns a touch that begins on the handle's own collider into motion of
 * target. During a drag, the products controller's execute flag is false and the paired handle in
 * another is hidden; both are restored when every touch ends. The floor height and the scene scale
 * come from SceneDataController.
 */
using UnityEngine;
using Paca.Utils;
using UnityEngine.UI;

public partial class ModelController : MonoBehaviour
{
	private Vector3 startPointer;
	/// <summary>
	/// Screen-space vectors from the handle's screen point to the touch, at the previous and the
	/// current frame; their signed angle gives the rotation step for products of type 1.
	/// </summary>
	private Vector2 v1, v2;
	/// <summary>
	/// 旋转时底面使用的mesh
	/// </summary>
	public Mesh change_mesh;
	/// <summary>
	/// 被操作对象
	/// </summary>
	public Transform target;
	/// <summary>
	/// 平移时的速度
	/// </summary>
	public float speed;
	/// <summary>
	/// Move raises or lowers target along world Y and Rotate spins it; ShowHigh only draws the
	/// height line, never reads touches and never calls Follow.
	/// </summary>
	public ControllerType controllerType;

	/// <summary>
	/// 获取组件（执行操作）
	/// </summary>
	ProductsController productsController;
	/// <summary>
	/// Mask for the touch raycast; a drag starts only when the first collider hit within 100 units
	/// on these layers belongs to this handle.
	/// </summary>
	public LayerMask layer;
	/// <summary>
	/// 物体是否出于被操作中
	/// </summary>
	bool operating;
	/// <summary>
	/// 地面高度
	/// </summary>
	float floor_High;
	/// <summary>
	/// 另一个箭头
	/// </summary>
	public GameObject another;
	public Mesh old_Mesh;
	/// <summary>
	/// Set when a touch begins on this handle and cleared on the first frame with no touches, so
	/// the release steps run once per drag.
	/// </summary>
	bool pointerDown;

	/// <summary>
	/// 自己位置点的屏幕坐标
	/// </summary>
	Vector2 vobj;
	/// <summary>
	/// 鼠标点击时的屏幕坐标
	/// </summary>
	Vector2 vmouse;
	/// <summary>
	/// 鼠标点击时的屏幕空间坐标
	/// </summary>
	Vector2 startMouse;
	/// <summary>
	/// Scene scale, read in Awake and used by Follow to turn the product's Size into a world
	/// offset.
	/// </summary>
	float scale = 1;
	/// <summary>
	/// When false, Update does nothing: touches are ignored and the height line is not redrawn.
	/// </summary>
	public bool canUse = true;

	void Start()
	{
		productsController = ProductsController.Instance;
		// Scales the whole handle hierarchy by the scene scale so it keeps its size relative to
		// the scaled products.
		transform.root.localScale *= SceneDataController.Instance.scale;
	}
	void Awake()
	{
		// Awake runs before Start, so floor_High and scale are ready before any selection arrives;
		// the floor is the height of the scene's first pointer.
		floor_High = SceneDataController.Instance.pointers[0].y;
		scale = SceneDataController.Instance.scale;
	}
	/// <summary>
	/// Receives the selected product. Null clears target and hides the handle. Types 0 and 2 show
	/// the handle and set it up for the mode. Any other type hides it but keeps the previous
	/// target.
	/// </summary>
	public void ProductsController_callback_currentProduct(Transform obj)
	{
		if (obj != null)
		{
			if (obj.GetComponent<ProductsInfo>().productItemData.productsType == 0 ||
				obj.GetComponent<ProductsInfo>().productItemData.productsType == 2)
			{
				target = obj;
				if (controllerType == ControllerType.Rotate)
				{
					Vector3 view = Camera.main.transform.position - transform.position;
					// The angle between the view vector and its projection onto the product's
					// horizontal plane is the camera's elevation seen from the handle. A camera 1
					// unit higher and 10 units away gives about 5.7 degrees, which is under 10, so
					// the edge-on ring is shown and the grab collider is stretched to 200 in Y so
					// it can still be touched. Otherwise the flat ring is shown and the collider
					// is flattened to 0 in Y.
					if (Vector3.Angle(view, Vector3.ProjectOnPlane(view, target.up)) < 10)
					{
						transform.root.GetChild(1).GetChild(1).gameObject.SetActive(true);
						transform.root.GetChild(1).GetChild(0).gameObject.SetActive(false);
						Vector3 size = transform.root.GetChild(0).GetComponent<BoxCollider>().size;
						transform.root.GetChild(0).transform.GetComponent<BoxCollider>().size = new Vector3(size.x, 200 * 1, size.z);
					}
					else
					{
						transform.root.GetChild(1).GetChild(1).gameObject.SetActive(false);
						transform.root.GetChild(1).GetChild(0).gameObject.SetActive(true);
						Vector3 size = transform.root.GetChild(0).GetComponent<BoxCollider>().size;
						transform.root.GetChild(0).transform.GetComponent<BoxCollider>().size = new Vector3(size.x, 0, size.z);
					}
				}
				else if (controllerType == ControllerType.ShowHigh)
				{
					// Only products higher than 5 get a line; lower ones have the line and its
					// floor marker hidden.
					if (target.GetComponent<ProductsInfo>().productItemData.High > 5)
					{
						LineRenderer line = GetComponent<LineRenderer>();
						line.enabled = true;
						transform.GetChild(0).gameObject.SetActive(true);

						Vector3 from = target.position;
						Vector3 to = new Vector3(target.position.x, floor_High, target.position.z);
						line.SetPositions(new[] { to, from });
						line.material.SetTextureScale("_MainTex", new Vector2(Vector3.Distance(from, to) / line.widthMultiplier, 1));
						// The floor marker sits 0.01 above the floor height, directly under the
						// product.
						transform.GetChild(0).position = to + new Vector3(0, 0.01f, 0);
					}
					else
					{
						LineRenderer line = GetComponent<LineRenderer>();
						line.enabled = false;
						transform.GetChild(0).gameObject.SetActive(false);
					}
				}
				transform.root.gameObject.SetActive(true);
				// The height line already spans from the product to the floor, so only the other
				// modes move the root onto the product.
				if (controllerType != ControllerType.ShowHigh)
					Follow();
			}
			else
			{
				transform.root.gameObject.SetActive(false);
			}
		}
		else
		{
			target = obj;
			transform.root.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows or hides the height line the way the ShowHigh branch does, but without the height
	/// test; showing needs a non-null target.
	/// </summary>
	public void ChangeLine(bool show)
	{
		if (show)
		{
			LineRenderer line = GetComponent<LineRenderer>();
			line.enabled = true;
			transform.GetChild(0).gameObject.SetActive(true);

			Vector3 from = target.position;
			Vector3 to = new Vector3(target.position.x, floor_High, target.position.z);
			line.SetPositions(new[] { to, from });
			line.material.SetTextureScale("_MainTex", new Vector2(Vector3.Distance(from, to) / line.widthMultiplier, 1));
			transform.GetChild(0).position = to + new Vector3(0, 0.01f, 0);
		}
		else
		{
			LineRenderer line = GetComponent<LineRenderer>();
			line.enabled = false;
			transform.GetChild(0).gameObject.SetActive(false);
		}
	}
	void Update()
	{
		if (!canUse || target == null)
			return;
		// Touches over UI elements are ignored, so they neither start nor continue a drag.
		if (ZheDang.Instance.CheckGuiRaycastObjects())
		{
			return;
		}
		if (controllerType == ControllerType.ShowHigh)
		{
			// The line is rebuilt every frame so it keeps up while another handle moves the
			// product.
			if (target.GetComponent<ProductsInfo>().productItemData.High > 5)
			{
				LineRenderer line = GetComponent<LineRenderer>();
				line.enabled = true;
				transform.GetChild(0).gameObject.SetActive(true);

				Vector3 from = target.position;
				Vector3 to = new Vector3(target.position.x, floor_High, target.position.z);
				line.SetPositions(new[] { to, from });
				line.material.SetTextureScale("_MainTex", new Vector2(Vector3.Distance(from, to) / line.widthMultiplier, 1));
				transform.GetChild(0).position = to + new Vector3(0, 0.01f, 0);
			}
			else
			{
				LineRenderer line = GetComponent<LineRenderer>();
				line.enabled = false;
				transform.GetChild(0).gameObject.SetActive(false);
			}
		}
		else
		{
			if (Input.touchCount > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					//检测在视觉上是否被遮挡
					Ray ray = Camera.main.ScreenPointToRay(SceneDataController.Instance.ScreenVectorChange(Input.GetTouch(0).position));
					RaycastHit hit;
					// Only a touch that begins on this handle's collider, not hidden behind
					// another collider on the mask, starts a drag.
					if (Physics.Raycast(ray, out hit, 100, layer))
					{
						//在视觉上没有被遮挡
						if (hit.collider.gameObject == gameObject)
						{
							//记录信息
							vobj = SceneDataController.Instance.ChangeToRealScreenVector(Camera.main.WorldToScreenPoint(transform.position));
							vmouse = Input.GetTouch(0).position; //鼠标的屏幕位置
							startMouse = Input.GetTouch(0).position;
							startPointer = hit.point;
							v1 = (vmouse - vobj);
							// Execute stays false for the whole drag and is set back to true on
							// release; the paired handle is hidden for the same span.
							productsController.execute = false;
							operating = true;
							pointerDown = true;
							another.SetActive(false);
							if (controllerType == ControllerType.Rotate)
							{
								// The ring is tinted during the drag and given back its normal
								// colour on release.
								transform.root.GetChild(1).GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(0.34f, 1, 1, 1);
							}
						}
					}
				}
			}
			//判断是否松开操作
			if (pointerDown)
			{
				if (Input.touchCount == 0)
				{
					pointerDown = false;
					//恢复可操作
					productsController.execute = true;
					operating = false;
					if (controllerType == ControllerType.Rotate)
					{
						// The ring's accumulated drag rotation is cleared so it returns to its
						// rest pose.
						transform.root.GetChild(1).localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
					}
					another.SetActive(true);
					// The other handle is moved to the product's new pose before it is used again.
					another.GetComponentInChildren<ModelController>().Follow();
					if (controllerType == ControllerType.Rotate)
					{
						transform.root.GetChild(1).GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(0.11f, 0.88f, 0.97f, 1);
					}
				}
			}
			// While any touch is down, the handle follows the product every frame, whether or not
			// this handle is being dragged.
			if (Input.touchCount > 0)
				Follow();
		}

		//操作物体
		if (operating)
		{
			if (controllerType == ControllerType.Move)
			{
				// At or below the floor, a downward pointer motion is ignored, so the product is
				// not pushed under the floor.
				if (target.position.y <= floor_High && Input.GetAxis("Mouse Y") < 0)
					return;
				Vector3 startPosition = target.position;
				// The step is the touch's vertical pixel motion times the frame time times 0.2: 50
				// pixels in a 0.02 second frame moves the product 0.2 units.
				target.position += new Vector3(0, (Input.GetTouch(0).deltaPosition.y * Time.deltaTime * 0.2f), 0);
				Vector3 endPosition = target.position;
				Vector3 normal = (endPosition - startPosition).normalized;
				float distance = (endPosition - startPosition).magnitude;
				// Rays cast along this step against walls, ground and ceiling undo the step if any
				// of them lies within its length.
				if (Physics.Raycast(startPosition, normal, distance, productsController.layerMask_Wall) ||
					Physics.Raycast(startPosition, normal, distance, productsController.layerMask_Ground) ||
					Physics.Raycast(startPosition, normal, distance, productsController.layerMask_Ceiling))
				{
					target.position = startPosition;
				}
				// Moving the product changes the camera's elevation relative to it, so the paired
				// rotate handle's ring and collider are switched here by the same 10 degree test.
				Vector3 view = Camera.main.transform.position - target.position;
				if (Vector3.Angle(view, Vector3.ProjectOnPlane(view, target.up)) < 10)
				{
					another.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
					another.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
					Vector3 size = another.transform.GetChild(0).GetComponent<BoxCollider>().size;
					another.transform.GetChild(0).transform.GetComponent<BoxCollider>().size = new Vector3(size.x, 200 * 1, size.z);
				}
				else
				{
					another.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
					another.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
					Vector3 size = another.transform.GetChild(0).GetComponent<BoxCollider>().size;
					another.transform.GetChild(0).transform.GetComponent<BoxCollider>().size = new Vector3(size.x, 0, size.z);
				}
			}
			else if (controllerType == ControllerType.Rotate)
			{
				if (target.GetComponent<ProductsInfo>().productItemData.productsType == 0 ||
					target.GetComponent<ProductsInfo>().productItemData.productsType == 2)
				{
					// Each pixel of horizontal drag turns the product one degree about its up
					// axis, against the drag direction, and the ring turns by the same amount.
					target.rotation *= Quaternion.Euler(new Vector3(0, Input.GetTouch(0).deltaPosition.x * -1, 0));
					transform.root.GetChild(1).localRotation *= Quaternion.Euler(new Vector3(0, Input.GetTouch(0).deltaPosition.x * -1, 0));
				}
				else if (target.GetComponent<ProductsInfo>().productItemData.productsType == 1)
				{
					vmouse = Input.GetTouch(0).position;
					v2 = (vmouse - vobj);
					// Vector3.Angle is unsigned, so the sign comes from the cross product. With v1
					// (100, 0) and v2 (100, 10) the angle is about 5.7 degrees and the cross z is
					// 1000, so the step is -5.7 degrees.
					float angle = Vector3.Angle(v1, v2);
					if (Vector3.Cross(v1, v2).z > 0)
					{
						angle *= -1;
					}
					// Type 1 products turn about their local Z axis, while the ring turns about
					// its Y axis.
					target.rotation *= Quaternion.Euler(new Vector3(0, 0, angle));
					transform.root.GetChild(1).localRotation *= Quaternion.Euler(new Vector3(0, angle, 0));
					vmouse = Input.GetTouch(0).position;
					// Storing the current vector makes each frame's step relative to the last
					// frame instead of to the drag start.
					v1 = (vmouse - vobj);
				}
			}
		}
	}
	/// <summary>
	/// 跟随物体到达最新的位置
	/// </summary>
	public void Follow()
	{
		// The move handle is kept only for products of type 0. It is placed above the product at
		// the collider's height times the scene scale; every other type hides it.
		if (controllerType == ControllerType.Move)
		{
			if (target.GetComponent<ProductsInfo>().productItemData.productsType == 0)//贴图
			{
				float scale = SceneDataController.Instance.scale;
				transform.root.position = target.position + new Vector3(0, target.GetComponent<BoxCollider>().size.y * scale, 0);
				Vector3 cameraToTarget = target.position - Camera.main.transform.position;
			}
			else if (target.GetComponent<ProductsInfo>().productItemData.productsType == 1)//竖直
			{
				transform.root.gameObject.SetActive(false);
			}
			else
			{
				transform.root.gameObject.SetActive(false);
			}
		}
		else
		{
			// The rotate handle repeats the elevation test each time it follows, since the camera
			// or the product may have moved since selection.
			if (controllerType == ControllerType.Rotate)
			{
				Vector3 view = Camera.main.transform.position - transform.position;
				if (Vector3.Angle(view, Vector3.ProjectOnPlane(view, target.up)) < 10)
				{
					transform.root.GetChild(1).GetChild(1).gameObject.SetActive(true);
					transform.root.GetChild(1).GetChild(0).gameObject.SetActive(false);
					Vector3 size = transform.root.GetChild(0).GetComponent<BoxCollider>().size;
					transform.root.GetChild(0).transform.GetComponent<BoxCollider>().size = new Vector3(size.x, 200 * 1, size.z);
				}
				else
				{
					transform.root.GetChild(1).GetChild(1).gameObject.SetActive(false);
					transform.root.GetChild(1).GetChild(0).gameObject.SetActive(true);
					Vector3 size = transform.root.GetChild(0).GetComponent<BoxCollider>().size;
					transform.root.GetChild(0).transform.GetComponent<BoxCollider>().size = new Vector3(size.x, 0, size.z);
				}
			}
			if (target.GetComponent<ProductsInfo>().productItemData.productsType == 0)//贴图
			{
				transform.root.position = target.position;
				Vector3 cameraToTarget = target.position - Camera.main.transform.position;
				// The root faces the camera along the horizontal, ignoring the camera's height.
				transform.root.forward = new Vector3(cameraToTarget.x, 0, cameraToTarget.z) * -1;
			}
			else if (target.GetComponent<ProductsInfo>().productItemData.productsType == 1)//竖直
			{
				transform.root.position = target.position;
				Vector3 cameraToTarget = target.position - Camera.main.transform.position;
				// For type 1 the handle's up axis is aligned with the product's forward axis.
				transform.root.up = target.forward;
			}
			else
			{
				// Other types put the handle below the product by Size.z divided by 1000 and
				// multiplied by the scene scale: a Size.z of 2400 at scale 1 puts it 2.4 units
				// lower.
				transform.root.position = target.position - new Vector3(0, target.GetComponent<ProductsInfo>().productItemData.Size.z * scale / 1000, 0);
				Vector3 cameraToTarget = target.position - Camera.main.transform.position;
				transform.root.forward = new Vector3(cameraToTarget.x, 0, cameraToTarget.z) * -1;
			}
		}
	}
}
