/*
 * Builds one furniture model from an OBJFILE description. It picks a material from Resources,
 * requests the OBJ text through ResourceTool and builds the mesh with OBJLoader under this
 * transform. It then applies colour, metallic and gloss values, and tiling, and may also load a
 * texture. The optional callback receives the picture path and a flag for an empty model. oldColor
 * keeps the requested colour so that SetBrightness can scale it later.
 */
using UnityEngine;

//实例化家俱产品
public class CreateModel : MonoBehaviour
{
    private System.Action<string, bool> OnUnitFinishCallBack;
    public Material mat;
    public Color oldColor = Color.white;

    //通过模型清单加载模型
    public void LoadModel(OBJFILE oBJFILE)
    {
        string objfile = oBJFILE.ValidData.objfile;
        string material = oBJFILE.ValidData.material;
        string picfile = oBJFILE.ValidData.picfile;
        float x = oBJFILE.ValidData.tiling.x;
        float y = oBJFILE.ValidData.tiling.y;
        Color color = oBJFILE.ValidData.color;
        Vector3 position = oBJFILE.ValidData.position;
        Vector3 rotation = oBJFILE.ValidData.rotation;
        
        if (!string.IsNullOrEmpty(material))
        {
            // The "HZ_" prefix is removed before the lookup under Models/. Because mat is a field,
            // an empty material name keeps any material already assigned, and Models/default is
            // used only while mat is still null.
            material = material.Replace("HZ_", string.Empty);
            mat = Resources.Load<Material>("Models/" + material);
        }

        if (mat == null)
        {
            mat = Resources.Load<Material>("Models/default");
        }

        IELoadMesh(objfile, material, picfile,x,y,position,rotation, color, oBJFILE.ValidData.hglossval, oBJFILE.ValidData.rglossval);

    }

    /// <summary>
    /// Stores the callback first, so that IELoadMesh can call it once loading finishes.
    /// </summary>
    public void LoadModel(OBJFILE oBJFILE, System.Action<string, bool> _OnUnitFinishCallBack)
    {
        OnUnitFinishCallBack = _OnUnitFinishCallBack;
        LoadModel(oBJFILE);
    }


    //获取传过来的的贴图
    void LoadTex(Texture2D tex) {

        transform.GetChild(0).GetChild(0).gameObject.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", tex);

    }

#region UnityWebRequest

    /// <summary>
    /// Both loads are asynchronous, so the callback fires only after the mesh and, when given, the
    /// texture have arrived.
    /// </summary>
    public void IELoadMesh(string m_path,string path_Mat,string path_Pic,float x, float y,Vector3 position, Vector3 rotation, Color m_Color,float hglossval,float rglossval)
    {
        // Colour is a struct, so the alpha change applied later to m_Color does not reach
        // oldColor.
        oldColor = m_Color;

        ResourceTool.Create(string.Format("LoadMesh-{0}", m_path)).GetResource(m_path, ResourceType.OBJ, (objfile) =>
        {
            var badmodle = false;
            // The key is swapped for the OBJ content held in MOBJFiles. Empty content marks the
            // model as bad, but building still goes ahead.
            objfile = ResourceManager.Instance.MOBJFiles[objfile];
            if (objfile == string.Empty)
            {
                badmodle = true;
            }


            GameObject obj = new GameObject();
            ModelPool.Instance.OBJLoader.Add(obj);
            // Converts millimetres to metres and swaps y and z, so (1000, 2000, 500) becomes (1,
            // 0.5, 2); the rotation becomes (x, -z, -y).
            obj.transform.localPosition = new Vector3(position.x / 1000, position.z / 1000, position.y / 1000);
            obj.transform.localRotation = Quaternion.Euler(new Vector3(rotation.x, rotation.z * -1, rotation.y * -1));
            obj.AddComponent<OBJLoader>().LoadOBJUtil(objfile, (newobj) =>
            {
                // Destroyed Unity objects compare as false, so nothing is attached if the result
                // or this component is gone.
                if (newobj && transform)
                {
                    newobj.transform.SetParent(transform, false);
                    MeshRenderer mr = newobj.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>();

                    mr.material = mat;
                    // Any colour other than white is applied at half alpha.
                    if (m_Color != Color.white)
                    {
                        m_Color.a = 0.5f;
                        transform.GetChild(0).GetChild(0).gameObject.GetComponent<MeshRenderer>().material.SetColor("_Color", m_Color);
                    }

                    // Metallic and gloss values from the data apply only when no material name was
                    // given; with no picture either, the colour is set once more.
                    if (path_Mat == string.Empty)
                    {
                        transform.GetChild(0).GetChild(0).gameObject.GetComponent<MeshRenderer>().material.SetFloat("_Metallic", hglossval);
                        transform.GetChild(0).GetChild(0).gameObject.GetComponent<MeshRenderer>().material.SetFloat("_Glossiness", rglossval);
                    if (path_Pic == string.Empty)
                    {
                        transform.GetChild(0).GetChild(0).gameObject.GetComponent<MeshRenderer>().material.SetColor("_Color", m_Color);
                    }
                    }

                    mr.material.SetTextureScale("_MainTex", new Vector2(x, y));
                    mr.enabled = false;

                    transform.root.GetComponent<ProductHighlightingController>().ResetHighliting();
                    // With a picture, the callback waits for the texture; without one, it fires at
                    // once.
                    if (path_Pic != string.Empty)
                    {

                        ResourceTool.Create(string.Format("LoadTex-{0}", path_Pic)).GetResource(path_Pic, ResourceType.ImageZip, (tex) =>
                        {
                            Texture2D texture = ResourceManager.Instance.MTextures[tex];
                            LoadTex(texture);
                            if (OnUnitFinishCallBack != null)
                            {
                                OnUnitFinishCallBack(path_Pic, badmodle);
                            }
                        });
                    } else {
                        if (OnUnitFinishCallBack != null)
                        {
                            OnUnitFinishCallBack(path_Pic, badmodle);
                        }
                    }

                }
            });
        });
    }

#endregion

    /// <summary>
    /// Piecewise linear multiplier: scale 0 gives 0.73, 50 gives 1.23, 60 gives 1.33 from either
    /// formula, and 100 gives 2.05. It multiplies oldColor component by component, and because
    /// bright has alpha 1, alpha is unchanged.
    /// </summary>
    public void SetBrightness(int scale)
    {
        float weight, bias;
        if (scale < 60)
        {
            weight = 0.01f;
            bias = 0.73f;
        }
        else
        {
            weight = 0.018f;
            bias = 0.25f;
        }

        float tmp = weight * scale + bias;
        Color bright = new Color(1.0f * tmp, 1.0f * tmp, 1.0f * tmp);
        transform.GetChild(0).GetChild(0).gameObject.GetComponent<MeshRenderer>().material.SetColor("_Color", oldColor * bright);
    }
}
