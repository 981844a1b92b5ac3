/*
 * Places a product picked in the product panel into the scene when the panel-close event carries a
 * ProductItem: its data is cloned, given a point and orientation, converted to the pool's axis
 * order and passed to ModelPool for a blue box. Wall products first probe up the screen for a wall
 * hit; in free-look mode points come from FreeLookController instead of raycasts. A selected
 * product is replaced and, when types match, lends its pose to the new one, and each placement
 * registers a behaviour whose callbacks toggle the objects. After the product's extra info
 * arrives, its data joins ModelPool once its box exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BELBENEXAllProductController : MonoBehaviour {
	/// <summary>
	/// Pixel point on the main camera's target texture used for non-free-look raycasts; Return sets
	/// it per type and MoveAndCreatProduct may move it up.
	/// </summary>
	public Vector3 screenpointer;
	public GameObject panal_Product, panel_LittleWindows;
	public ProductsController productsController;
	/// <summary>
	/// CreateProduct compares these by whole mask value to choose the wall or ground rule, so the
	/// wall and ground masks must differ.
	/// </summary>
	public LayerMask layerMask_Ground, layerMask_Wall, layerMask_Ceiling;
	/// <summary>
	/// Holds the last chosen item's cloned data; CreateProduct writes position, angles and
	/// sourceIndex into it before the box is created.
	/// </summary>
	public ProductItemData productItemData;

	void Start() {
	}
	private void OnEnable() {
		// Return runs on each panel close while this component is enabled; OnDisable removes
		// listening on the same key.
		EventManager.Instance.RegisterEvent(EventKey.OnProductPanelClose, Return);
	}

	private void OnDisable() {
		EventManager.Instance.RemoveListening(EventKey.OnProductPanelClose);
	}
	private void Return(object obj) {
		ProductsController.Instance.execute = true;
		// A null payload means no item was chosen, so nothing is placed and no info is fetched.
		if (obj == null) {
			productsController.CurrentProduct = productsController.CurrentProduct;
		}
		else {
			ProductItem _productItem = obj as ProductItem;
			// All later edits go to the object Clone returns, which is also handed to DataManager.
			productItemData = _productItem.productItemData.Clone();
			DataManager.Instance.ProductItemData_AR = productItemData;
			// Types 0 and 2 are placed at once on the ground mask, type 1 on the wall mask after a
			// probe; any other type places nothing but still fetches info.
			switch (productItemData.productsType) {
				case 0:
					//将资产初始位置设为屏幕中心底部向上偏移1/7高度，避免被ui遮挡
					if (!FreeLookController.Instance.isFreeLook) {
						// Needs Camera.main to render to a target texture; with 1080x1920 this
						// gives (540, 274), since integer division truncates 1920 / 7.
						screenpointer = new Vector3(Camera.main.targetTexture.width / 2, Camera.main.targetTexture.height / 7, 0);
					}
					CreateProduct(layerMask_Ground);
					break;
				case 1:
					//将资产初始位置设为屏幕中心，避免因视角不同而看不到资产
					if (!FreeLookController.Instance.isFreeLook) {
						screenpointer = new Vector3(Camera.main.targetTexture.width / 2, Camera.main.targetTexture.height / 2, 0);
					}
					// If the first ray misses, the wall product is created in a later frame, so
					// the info request below can start before its box exists.
					StartCoroutine(MoveAndCreatProduct(layerMask_Wall));
					break;
				case 2:
					//将资产初始位置设为屏幕中心底部向上偏移1/7高度，避免被ui遮挡
					if (!FreeLookController.Instance.isFreeLook) {
						screenpointer = new Vector3(Camera.main.targetTexture.width / 2, Camera.main.targetTexture.height / 7, 0);
					}
					CreateProduct(layerMask_Ground);
					break;
				default:
					break;
			}

			//获取当前产品额外信息
			ResourceTool.Create("getinfo_" + productItemData.id).GetProductInfo(productItemData, () => {
				//获取完产品的额外信息后 添加到modelPool
				StartCoroutine(AddWhenPlaced(productItemData));
			});

		}
	}
	/// <summary>
	/// ModelPool loads into the product's box, which a wall product gets only once
	/// MoveAndCreatProduct has found a wall, possibly after its extra info came.
	/// </summary>
	IEnumerator AddWhenPlaced(ProductItemData data) {
		// Checking first lets AddDaata run without yielding when the box already exists.
		if (!ModelPool.Instance.TheBlueBox.ContainsKey(data.uid))
			yield return new WaitUntil(() => ModelPool.Instance.TheBlueBox.ContainsKey(data.uid));
		ModelPool.Instance.AddDaata(data);
	}
	/// <summary>
	/// In free-look mode this goes straight to CreateProduct; otherwise it raises the probe point
	/// once per frame until a ray within 100 units hits the mask or the next point would reach the
	/// texture's top, then places there. The step grows by 50 pixels each time: from y 960 in a
	/// 1920-high texture the probes are 960, 960, 1010, 1110, 1260, 1460, 1710, stopping because
	/// 1710 + 300 is not below 1920. CreateProduct recasts at the stored point and warns if it
	/// still misses.
	/// </summary>
	IEnumerator MoveAndCreatProduct(LayerMask layer) {
		if (!FreeLookController.Instance.isFreeLook) {
			Vector2 screen = screenpointer;
			Ray ray = Camera.main.ScreenPointToRay(screen);
			float deltaY = 0;
			while (!Physics.Raycast(ray, out var hit, 100, layer) && screen.y + deltaY < Camera.main.targetTexture.height) {
				screen = new Vector3(screenpointer.x, screen.y + deltaY, 0);
				ray = Camera.main.ScreenPointToRay(screen);
				deltaY += 50;
				yield return null;
			}
			screenpointer = screen;
		}

		CreateProduct(layer);
	}

	/// <summary>
	/// Both branches build the same pose, replacement and behaviour steps and differ only in where
	/// the point and base rotation come from.
	/// </summary>
	private void CreateProduct(LayerMask layer) {
		if (FreeLookController.Instance.isFreeLook) {
			var rotation = Quaternion.identity;
			Vector3 point = Vector3.zero;
			// A mask that is neither wall nor ground leaves the identity rotation at the world
			// origin.
			if (layer == layerMask_Wall) {
				rotation = Quaternion.FromToRotation(Vector3.forward, FreeLookController.Instance.wallnormal);
				point = FreeLookController.Instance.wallCenter;
			}
			else if (layer == layerMask_Ground) {
				// This rotation is the identity, so ground products start upright at the free-look
				// center.
				rotation = Quaternion.FromToRotation(Vector3.up, Vector3.up);
				point = FreeLookController.Instance.center;
			}
			else {

			}

			// Axes are swapped and scaled: scene point (1.2, 0.0, 3.5) is stored as (1200, 3500,
			// 0), with height in z.
			productItemData.model_Position.x = point.x * 1000;
			productItemData.model_Position.y = point.z * 1000;
			productItemData.model_Position.z = point.y * 1000;
			// Type 2 adds its Size.z times the scene scale to the stored height.
			if (productItemData.productsType == 2) {
				productItemData.model_Position.z = point.y * 1000 +
					productItemData.Size.z * SceneDataController.Instance.scale;
			}
			productItemData.sourceIndex = 1;
			// Stays null unless a product is selected, and then decides between a replace and a
			// create behaviour.
			Transform replacedProduct = null;
			if (ProductsController.Instance.CurrentProduct != null) {
				// Same type: the new product takes the old one's position, rotation and High; a
				// different type keeps the new point but still replaces the old object.
				if (ProductsController.Instance.CurrentProduct.GetComponent<ProductsInfo>().productItemData.productsType == productItemData.productsType) {
					productItemData.model_Position.x = ProductsController.Instance.CurrentProduct.position.x * 1000;
					productItemData.model_Position.y = ProductsController.Instance.CurrentProduct.position.z * 1000;
					productItemData.model_Position.z = ProductsController.Instance.CurrentProduct.position.y * 1000;
					rotation = ProductsController.Instance.CurrentProduct.rotation;
					productItemData.High = ProductsController.Instance.CurrentProduct.GetComponent<ProductsInfo>().productItemData.High;
				}
				// The old object leaves the list and is hidden but kept, so the replace callbacks
				// can bring it back.
				ProductsController.Instance.products.Remove(ProductsController.Instance.CurrentProduct);
				replacedProduct = ProductsController.Instance.CurrentProduct;
				ProductsController.Instance.CurrentProduct.gameObject.SetActive(false);
				ProductsController.Instance.CurrentProduct = null;
			}
			else {
				if (productItemData.productsType == 0) {//当资产为地面物时，采用背对相机旋转的方法让资产前方背对相机
					// Example: camera at (0, 1.5, -2), point (0, 0, 1) flattens to (0, 0, 3),
					// already the base forward, so no turn is added; a camera at (-3, 1.5, 1)
					// turns forward to +x.
					Vector3 vector = point - Camera.main.transform.position;
					Vector3 from = new Vector3(0, 0, 1);
					Vector3 to = rotation * from;
					rotation *= Quaternion.FromToRotation(to, new Vector3(vector.x, 0, vector.z));
				}
			}
			// Stored as x, -z, -y of the Euler angles: a pure yaw (0, 90, 0) is saved as (0, 0,
			// -90).
			productItemData.model_angle.x = rotation.eulerAngles.x;
			productItemData.model_angle.y = rotation.eulerAngles.z * -1;
			productItemData.model_angle.z = rotation.eulerAngles.y * -1;

			// While ModelPool reports firstTime, each placement adds a listener that sets
			// panel_Menu and XuanfuAnNiuShow from its payload, which must be a bool or the cast
			// throws.
			if (ModelPool.Instance.firstTime) {
				EventManager.Instance.RegisterEvent(EventKey.OnFirstTipClose, (obj) =>
				{
					bool isActive = (bool)obj;
					ProductsController.Instance.panel_Menu.SetActive(isActive);
					UIRoot.Instance.XuanfuAnNiuShow = isActive;
				});
			}

			var placedProduct = ModelPool.Instance.CreateBlueBox(productItemData);

			if (replacedProduct) {
				var replaceBehaviour = new ReplaceBehaviour();
				// The first callback reactivates the old product and swaps it back into the list,
				// the second reverses that; both clear the selection.
				replaceBehaviour.Init(replacedProduct, placedProduct, (oldProduct, newProduct) => {
					ProductsController.Instance.CurrentProduct = null;
					oldProduct.gameObject.SetActive(true);
					newProduct.gameObject.SetActive(false);
					ProductsController.Instance.products.Remove(newProduct);
					ProductsController.Instance.products.Add(oldProduct);
				}, (oldProduct, newProduct) => {
					ProductsController.Instance.CurrentProduct = null;
					oldProduct.gameObject.SetActive(false);
					newProduct.gameObject.SetActive(true);
					ProductsController.Instance.products.Remove(oldProduct);
					ProductsController.Instance.products.Add(newProduct);
				});
			}
			else {
				var createNewProductBehaviour = new CreateNewProductBehaviour();
				// The first callback hides the new product and removes it from the list, the
				// second shows and re-adds it; only the first clears the selection.
				createNewProductBehaviour.Init(placedProduct, (obj) => {
					ProductsController.Instance.CurrentProduct = null;
					obj.gameObject.SetActive(false);
					ProductsController.Instance.products.Remove(obj);
				}, (obj) => {
					obj.gameObject.SetActive(true);
					ProductsController.Instance.products.Add(obj);
				});
			}
		}
		else {

			Vector2 screen = screenpointer;
			Ray ray = Camera.main.ScreenPointToRay(screen);
			RaycastHit hit;
			// Only a hit within 100 units on the given mask creates anything; a miss falls to the
			// warning.
			if (Physics.Raycast(ray, out hit, 100, layer)) {
				Quaternion rotation;
				if (layer == layerMask_Wall) {
					// Wall products face into the wall: forward points opposite the surface
					// normal.
					rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal * -1);
					Debug.Log(rotation.eulerAngles);
				}
				else if (layer == layerMask_Ground) {
					// Ground products align up with the hit normal, so on a slope they tilt with
					// it.
					rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				}
				else {
					// Other masks rebuild rotation from the stored angles, undoing the save
					// mapping: stored (0, 0, -90) gives Euler (0, 90, 0).
					rotation = Quaternion.Euler(new Vector3(productItemData.model_angle.x, productItemData.model_angle.z * -1, productItemData.model_angle.y * -1));
				}
				productItemData.model_Position.x = hit.point.x * 1000;
				productItemData.model_Position.y = hit.point.z * 1000;
				productItemData.model_Position.z = hit.point.y * 1000;
				// Example: a hit at height 2.6 with Size.z 150 and scale 1 stores z = 2600 + 150 =
				// 2750.
				if (productItemData.productsType == 2) {
					productItemData.model_Position.z = hit.point.y * 1000 +
						productItemData.Size.z * SceneDataController.Instance.scale;
				}
				productItemData.sourceIndex = 1;
				Transform replacedProduct = null;
				// Same replacement rules as the free-look branch.
				if (ProductsController.Instance.CurrentProduct != null) {
					if (ProductsController.Instance.CurrentProduct.GetComponent<ProductsInfo>().productItemData.productsType == productItemData.productsType) {
						productItemData.model_Position.x = ProductsController.Instance.CurrentProduct.position.x * 1000;
						productItemData.model_Position.y = ProductsController.Instance.CurrentProduct.position.z * 1000;
						productItemData.model_Position.z = ProductsController.Instance.CurrentProduct.position.y * 1000;
						rotation = ProductsController.Instance.CurrentProduct.rotation;
						productItemData.High = ProductsController.Instance.CurrentProduct.GetComponent<ProductsInfo>().productItemData.High;
					}
					ProductsController.Instance.products.Remove(ProductsController.Instance.CurrentProduct);
					replacedProduct = ProductsController.Instance.CurrentProduct;
					ProductsController.Instance.CurrentProduct.gameObject.SetActive(false);
					ProductsController.Instance.CurrentProduct = null;
				}
				else {
					if (productItemData.productsType == 0) {//当资产为地面物时，采用背对相机旋转的方法让资产前方背对相机
						Vector3 vector = hit.point - Camera.main.transform.position;
						Vector3 from = new Vector3(0, 0, 1);
						Vector3 to = rotation * from;
						rotation *= Quaternion.FromToRotation(to, new Vector3(vector.x, 0, vector.z));
					}
				}
				productItemData.model_angle.x = rotation.eulerAngles.x;
				productItemData.model_angle.y = rotation.eulerAngles.z * -1;
				productItemData.model_angle.z = rotation.eulerAngles.y * -1;
				if (ModelPool.Instance.firstTime) {
					EventManager.Instance.RegisterEvent(EventKey.OnFirstTipClose, (obj) =>
					{
						bool isActive = (bool)obj;
						ProductsController.Instance.panel_Menu.SetActive(isActive);
						UIRoot.Instance.XuanfuAnNiuShow = isActive;
					});
				}

				var placedProduct = ModelPool.Instance.CreateBlueBox(productItemData);

				if (replacedProduct) {
					var replaceBehaviour = new ReplaceBehaviour();
					replaceBehaviour.Init(replacedProduct, placedProduct,(oldProduct, newProduct) => {
						ProductsController.Instance.CurrentProduct = null;
						oldProduct.gameObject.SetActive(true);
						newProduct.gameObject.SetActive(false);
						ProductsController.Instance.products.Remove(newProduct);
						ProductsController.Instance.products.Add(oldProduct);
					}, (oldProduct, newProduct) => {
						ProductsController.Instance.CurrentProduct = null;
						oldProduct.gameObject.SetActive(false);
						newProduct.gameObject.SetActive(true);
						ProductsController.Instance.products.Remove(oldProduct);
						ProductsController.Instance.products.Add(newProduct);
					});
				}
				else {
					var createNewProductBehaviour = new CreateNewProductBehaviour();
					createNewProductBehaviour.Init(placedProduct, (obj) => {
						ProductsController.Instance.CurrentProduct = null;
						obj.gameObject.SetActive(false);
						ProductsController.Instance.products.Remove(obj);
					}, (obj) => {
						obj.gameObject.SetActive(true);
						ProductsController.Instance.products.Add(obj);
					});
				}
			}
			else {
				// Nothing is created here; types outside 0 to 2 show an empty warning.
				productsController.CurrentProduct = productsController.CurrentProduct;
				string str = string.Empty;
				switch (productItemData.productsType) {
					case 0:
						str = DataManager.Instance.getLanguageValue("grounddetectErr");
						break;
					case 1:
						str = DataManager.Instance.getLanguageValue("walldetectErr");
						break;
					case 2:
						str = DataManager.Instance.getLanguageValue("roofdetectErr");
						break;
					default:
						break;
				}
				productsController.panel_Menu.GetComponent<MenuButtonsController>().NoFloorWarning(str);
			}

		}
	}

}
