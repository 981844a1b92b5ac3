/*
 * A list entry for a product: it shows a name, a count and an asynchronously loaded picture. A
 * click picks one of its scene targets and makes it the ProductsController's current product. A
 * SelectBehaviour receives callbacks that can switch the current product to either end of the
 * change.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ProductListItem : MonoBehaviour {

    public Text ItemName;
    public Text ItemNum;

    public RawImage ItemPic;

    public List<Transform> targets;
    public GameObject mroot;
    public int index = 0;

    public void InitData(string _name,int _num,string picfile,List<Transform> targets,GameObject root) {
        this.targets = targets;

        mroot = root;

        ItemName.text = _name;
        ItemNum.text = "x" + _num;

        var resource = ResourceTool.Create("imagezip_"+picfile);
        // The texture is looked up in ResourceManager.MTextures by the returned file name once
        // loading finishes, and the image takes the texture's native size.
        resource.GetResource(picfile, ResourceType.ImageZip, (file) => {
            var tex = ResourceManager.Instance.MTextures[file];
            if (tex != null)
            {
                ItemPic.texture = tex;
                ItemPic.SetNativeSize();
            }
        },140,140,300);

        GetComponent<Button>().onClick.AddListener(onClick);
    }

    private void onClick() {

        Transform ltarget;
        // With several targets, clicks cycle through them: with 3 targets, successive clicks pick
        // 0, 1, 2, 0 and so on.
        if (targets.Count > 1) {
            int lindex = index % targets.Count;
            ltarget = targets[lindex];

            index++;
        } else {
            // A single target is picked directly, and the root object passed to InitData is
            // destroyed.
            ltarget = targets[0];
            GameObject.Destroy(mroot);
        }

        // Re-clicking the target that is already current does nothing.
        if (ProductsController.Instance.CurrentProduct == null || ltarget != ProductsController.Instance.CurrentProduct)
        {
            Transform oldProduct = ProductsController.Instance.CurrentProduct;

            ProductsController.Instance.CurrentProduct = null;
            ProductsController.Instance.CurrentProduct = ltarget.transform;

            SelectBehaviour bhv = new SelectBehaviour();
            // The first callback makes from current again, and the second makes to current; each
            // clears the current product to null before assigning, matching the order used above.
            bhv.Init(oldProduct, ProductsController.Instance.CurrentProduct, delegate (Transform from, Transform to) {
                ProductsController.Instance.CurrentProduct = null;
                ProductsController.Instance.CurrentProduct = from;
            }, delegate (Transform from, Transform to) {
                ProductsController.Instance.CurrentProduct = null;
                ProductsController.Instance.CurrentProduct = to;
            });
        }
    }


}
