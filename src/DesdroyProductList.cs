using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Closing a product list hides the introduction, removes the list and makes the first product
/// current again.
/// </summary>
public class DesdroyProductList : MonoBehaviour, IPointerClickHandler {

    public void OnPointerClick(PointerEventData eventData) {
        ProductsController.Instance.panal_ProductIntroduce.SetActive(false);
        // Destroys the parent, which takes this button with it.
        Destroy(transform.parent.gameObject);     //销毁exit的父类
        UIRoot.Instance.XuanfuAnNiuShow = true;      //玄父功能,点击destro的话，需要设置为true

		if (ModelPool.Instance.theFirstProduct) {     //有第一个产品的话，如若关闭产品定制，就将第一个产品作为当前产品
			ProductsController.Instance.CurrentProduct = ModelPool.Instance.theFirstProduct;      //将显示出来的第一产添加到当前产品记录器里面
		}

    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
