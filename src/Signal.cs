/*
 * Signal carries the fields for getCameraSettingHouseOptionbyid, whose cmd and subsmd become the
 * request's command pair; its defaults select the camera-setting lookup. SubMaxFile is a plain
 * record of index, icon, name and a default flag.
 */
using UnityEngine;


public class Signal
{
    public string id = "5b447122ca982e087c8b457f";
    public string type = "add";
    public string uid = "sal5b2a0e155ad2eb";
    public string searchChild = string.Empty;
	public string searchStyle = string.Empty;
    public string page = string.Empty;    
    public string cmd = "bcamerasettingmax";
    public string add_type = "soft";
    public string subsmd = "getCameraSettingbyid";
}
public class SubMaxFile
{ 
    public string index;
    public string icon;
    public string name;
    //是否默认方案
    public bool defult;
}
