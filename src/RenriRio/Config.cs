/*
 * Holds string constants: an SKU base key, the three edit-type tags for recorded schemes, and
 * record keys for the real-photos new-product, visit and cancel events and the design-pro visit
 * and cancel events.
 */
using UnityEngine;

namespace RenriRio
{
    public class Config
    {
        public const string SKUBASE = "sku_base";
        public const string RECORD_SCHEME_EDIT_TYPE_AR = "ar";
        public const string RECORD_SCHEME_EDIT_TYPE_TEMPLATE = "template";
        public const string RECORD_SCHEME_EDIT_TYPE_REALSCENE = "realscene";



        //新建商品方案
        public const string RECORD_REALPHOTOS_NEWADDPRO = "cranberry.magicBox.realPhotos.newAddPro";
        //来访记录
        public const string RECORD_REALPHOTOS_VISIT = "cranberry.magicBox.realPhotos.visit";
        //点击取消
        public const string RECORD_REALPHOTOS_CANCEL = "cranberry.magicBox.realPhotos.cancel";

        //来访记录
        public const string RECORD_DESIGNPRO_VISIT = "cranberry.magicBox.designPro.visit";
        //点击取消
        public const string RECORD_DESIGNPRO_CANCEL = "cranberry.magicBox.designPro.cancel";





    }
}
