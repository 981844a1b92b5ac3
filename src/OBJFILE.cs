/*
 * Turns one model entry into render settings; the entry is a Hashtable with optional obj_file,
 * apply_picture, multi_apply_picture and transform sections. The OBJFILE constructor copies each
 * present section into its serialized fields and into the ApplyPicture, MultiApplyPicture and
 * MaterialBase holders. It then calls GetValidData, which picks one material source and flattens
 * it, together with the transform, into the OBJFILEValidData in ValidData. Callers read ValidData
 * once the constructor returns.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A texture file with its placement. The default size of 50 by 50 gives a tiling of 1 in
/// GetValidData, and larger sizes tile fewer times.
/// </summary>
[System.Serializable]
public class MaterialBase
{
    public string srcfile;
    public Vector2 center = new Vector2(0, 0);
    public Vector2 size = new Vector2(50, 50);
}

/// <summary>
/// opacity runs from 0 to 255, with 255 fully opaque. The constructor stores 255 minus the value it
/// reads.
/// </summary>
[System.Serializable]
public class ApplyPicture
{
    public MaterialBase baseMarerial;
    public string texture;
    public float hglossval;
    public float rglossval;
    public Color color = Color.white;
    public float opacity = 255;
}
[System.Serializable]
public class MultiApplyPicture
{
    public string texture;
    public MaterialBase baseMarerial_bump;
    public MaterialBase baseMarerial_diffuse;
    public MaterialBase baseMarerial_opacity;
}



/// <summary>
/// Flattened output of GetValidData, filled from whichever material source wins there.
/// </summary>
[System.Serializable]
public class OBJFILEValidData
{
    public Vector3 position, rotation;
    public string objfile;
    public string picfile;
    public string material;
    public float hglossval;
    public float rglossval;
    public Color color = Color.white;
    public Vector2 offset = new Vector2(0, 0);
    public Vector2 tiling = new Vector2(1, 1);
    //透明度
    public float opacity = 1f;
}
[System.Serializable]
public partial class OBJFILE
{
    public Vector3 position, rotation;
    [SerializeField]
    private string objfile;
    [SerializeField]
    private string picfile;
    [SerializeField]
    private string defaule_shader;

    [SerializeField]
    private ApplyPicture applyPicture;
    [SerializeField]
    private MultiApplyPicture multiApplyPicture;
    private DBFile DBFile;
    public OBJFILEValidData ValidData;
    /// <summary>
    /// Each section is read only when its key is present. Inside a present section, every value
    /// read with ToString must exist and be non-null, or the call throws a NullReferenceException.
    /// </summary>
    public OBJFILE(Hashtable hashtable_child)
    {
        ValidData = new OBJFILEValidData();
        if (hashtable_child.ContainsKey("obj_file"))
        {
            objfile = hashtable_child.GetHashtable("obj_file")["src_file"].ToString();
            picfile = hashtable_child.GetHashtable("obj_file")["default_pic"].ToString();
            defaule_shader = hashtable_child.GetHashtable("obj_file")["default_shader"].ToString();
        }

        if (hashtable_child.ContainsKey("apply_picture"))
        {
            applyPicture = new ApplyPicture();
            applyPicture.baseMarerial = new MaterialBase();
            applyPicture.baseMarerial.srcfile = hashtable_child.GetHashtable("apply_picture")["src_file"].ToString();
            if (hashtable_child.GetHashtable("apply_picture").ContainsKey("vRay_color"))
            {
                string str;
                if (hashtable_child.GetHashtable("apply_picture")["vRay_color"] != null)
                {
                    str = hashtable_child.GetHashtable("apply_picture")["vRay_color"].ToString();
                }
                else
                {
                    str = null;
                }
                // A vRay_color key whose value is null or empty leaves the color white.
                if (!string.IsNullOrEmpty(str))
                {
                    string[] strlist = str.Split(new char[] { ',' });
                    // Expects at least three comma-separated numbers from 0 to 255. For example,
                    // "255,128,0" becomes (1, 0.502, 0), and alpha stays at 1.
                    applyPicture.color = new Color((Convert.ToSingle(strlist[0]) / 255), (Convert.ToSingle(strlist[1]) / 255), (Convert.ToSingle(strlist[2]) / 255));
                }
            }
            // The highlight block and each of its two values are optional, and a missing value
            // leaves that gloss at 0.
            if (hashtable_child.GetHashtable("apply_picture")["highlight"] != null)
            {
                if (hashtable_child.GetHashtable("apply_picture").GetHashtable("highlight")["hglossval"] != null)
                    applyPicture.hglossval = float.Parse(hashtable_child.GetHashtable("apply_picture").GetHashtable("highlight")["hglossval"].ToString());
                if (hashtable_child.GetHashtable("apply_picture").GetHashtable("highlight")["rglossval"] != null)
                    applyPicture.rglossval = float.Parse(hashtable_child.GetHashtable("apply_picture").GetHashtable("highlight")["rglossval"].ToString());
            }
            if (hashtable_child.GetHashtable("apply_picture")["opacity"] != null)
            {
                // The input is inverted onto the opaque-is-255 scale. An input of 55 stores 200,
                // which GetValidData later turns into alpha 200/255 ≈ 0.78. With no opacity key
                // the value stays 255, fully opaque.
                applyPicture.opacity = 255 - float.Parse(hashtable_child.GetHashtable("apply_picture")["opacity"].ToString());
            }
            applyPicture.texture = hashtable_child.GetHashtable("apply_picture")["texture"].ToString();

            // Without a size block the 50 by 50 default stays, which gives a tiling of 1.
            if (hashtable_child.GetHashtable("apply_picture")["size"] != null)
            {
                applyPicture.baseMarerial.size.x = Convert.ToSingle(hashtable_child.GetHashtable("apply_picture").GetHashtable("size")["x"]);
                applyPicture.baseMarerial.size.y = Convert.ToSingle(hashtable_child.GetHashtable("apply_picture").GetHashtable("size")["y"]);
            }
        }
        if (hashtable_child.ContainsKey("multi_apply_picture"))
        {
            multiApplyPicture = new MultiApplyPicture();
            multiApplyPicture.texture = hashtable_child.GetHashtable("multi_apply_picture")["texture"].ToString();
            // Each of bump, diffuse and opacity is optional, but a present one needs src_file and
            // size x and y. Of this section, GetValidData reads only texture and the diffuse
            // entry.
            if (hashtable_child.GetHashtable("multi_apply_picture").ContainsKey("bump"))
            {
                multiApplyPicture.baseMarerial_bump = new MaterialBase();
                multiApplyPicture.baseMarerial_bump.srcfile = hashtable_child.GetHashtable("multi_apply_picture").GetHashtable("bump")["src_file"].ToString();
                multiApplyPicture.baseMarerial_bump.size.x = Convert.ToSingle(hashtable_child.GetHashtable("multi_apply_picture").GetHashtable("bump").GetHashtable("size")["x"]);
                multiApplyPicture.baseMarerial_bump.size.y = Convert.ToSingle(hashtable_child.GetHashtable("multi_apply_picture").GetHashtable("bump").GetHashtable("size")["y"]);
            }
            if (hashtable_child.GetHashtable("multi_apply_picture").ContainsKey("diffuse"))
            {
                multiApplyPicture.baseMarerial_diffuse = new MaterialBase();
                multiApplyPicture.baseMarerial_diffuse.srcfile = hashtable_child.GetHashtable("multi_apply_picture").GetHashtable("diffuse")["src_file"].ToString();
                multiApplyPicture.baseMarerial_diffuse.size.x = Convert.ToSingle(hashtable_child.GetHashtable("multi_apply_picture").GetHashtable("diffuse").GetHashtable("size")["x"]);
                multiApplyPicture.baseMarerial_diffuse.size.y = Convert.ToSingle(hashtable_child.GetHashtable("multi_apply_picture").GetHashtable("diffuse").GetHashtable("size")["y"]);
            }
            if (hashtable_child.GetHashtable("multi_apply_picture").ContainsKey("opacity"))
            {
                multiApplyPicture.baseMarerial_opacity = new MaterialBase();
                multiApplyPicture.baseMarerial_opacity.srcfile = hashtable_child.GetHashtable("multi_apply_picture").GetHashtable("opacity")["src_file"].ToString();
                multiApplyPicture.baseMarerial_opacity.size.x = Convert.ToSingle(hashtable_child.GetHashtable("multi_apply_picture").GetHashtable("opacity").GetHashtable("size")["x"]);
                multiApplyPicture.baseMarerial_opacity.size.y = Convert.ToSingle(hashtable_child.GetHashtable("multi_apply_picture").GetHashtable("opacity").GetHashtable("size")["y"]);
            }
        }



        if (hashtable_child.ContainsKey("transform"))
        {
            // When transform exists, both its position and rotation blocks are read. A missing
            // axis becomes 0, since Convert.ToSingle(null) returns 0.
            this.position.x = Convert.ToSingle(hashtable_child.GetHashtable("transform").GetHashtable("position")["x"]);
            this.position.y = Convert.ToSingle(hashtable_child.GetHashtable("transform").GetHashtable("position")["y"]);
            this.position.z = Convert.ToSingle(hashtable_child.GetHashtable("transform").GetHashtable("position")["z"]);
            this.rotation.x = Convert.ToSingle(hashtable_child.GetHashtable("transform").GetHashtable("rotation")["x"]);
            this.rotation.y = Convert.ToSingle(hashtable_child.GetHashtable("transform").GetHashtable("rotation")["y"]);
            this.rotation.z = Convert.ToSingle(hashtable_child.GetHashtable("transform").GetHashtable("rotation")["z"]);
        }
        // 数据整理

        GetValidData();
    }

    /// <summary>
    /// 整理数据
    /// </summary>
    void GetValidData()
    {
        // Builds the render data. The multi-picture branch, when it has a diffuse entry, wins over
        // apply_picture, and with neither, default_pic and default_shader are used.
        ValidData.objfile = objfile;
        ValidData.position = this.position;
        ValidData.rotation = this.rotation;
        // Color is reset to opaque white on each call, so the multi-picture and default branches
        // render untinted and fully opaque.
        ValidData.color = Color.white;
        ValidData.color.a = 1;
        if (multiApplyPicture != null && multiApplyPicture.baseMarerial_diffuse != null)
        {
            ValidData.offset = multiApplyPicture.baseMarerial_diffuse.center;
            // Tiling is 50 divided by the size. A size of 100 by 25 gives (0.5, 2), so larger
            // sizes make the texture repeat fewer times.
            ValidData.tiling = new Vector2(50 / multiApplyPicture.baseMarerial_diffuse.size.x, 50 / multiApplyPicture.baseMarerial_diffuse.size.y);
            ValidData.material = multiApplyPicture.texture;
            ValidData.picfile = multiApplyPicture.baseMarerial_diffuse.srcfile;
        }
        else if (applyPicture != null)
        {
            ValidData.offset = applyPicture.baseMarerial.center;
            ValidData.tiling = new Vector2(50 / applyPicture.baseMarerial.size.x, 50 / applyPicture.baseMarerial.size.y);
            ValidData.material = applyPicture.texture;
            ValidData.picfile = applyPicture.baseMarerial.srcfile;
            ValidData.color = applyPicture.color;
            ValidData.hglossval = applyPicture.hglossval;
            ValidData.rglossval = applyPicture.rglossval;
            // ValidData.opacity keeps the 0–255 value, while color.a below gets the same value
            // scaled to 0–1.
            ValidData.opacity = applyPicture.opacity;
            ValidData.color.a = applyPicture.opacity / 255f;
        }
        else
        {
            // With no picture source, the texture is left unscaled and unshifted, and the material
            // comes from default_shader.
            ValidData.offset = Vector2.zero;
            ValidData.tiling = Vector2.one;
            ValidData.material = defaule_shader;
            ValidData.picfile = picfile;
        }
    }
}
