/*
 * Binds the end panel's UI type to its prefab resource path.
 */
using UnityEngine;

public class EndPanelInfo : AbsPanelInfo
{
    private static readonly string path = "Prefabs/UI/End Panel";
    public static readonly UIType UI_TYPE = new UIType(path);
    
    public EndPanelInfo():base(UI_TYPE) {}
}
