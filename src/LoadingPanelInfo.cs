/// <summary>
/// 加载界面信息
/// </summary>
public class LoadingPanelInfo : AbsPanelInfo {
    private const string path = "Prefabs/UI/Loading Panel";
    /// <summary>
    /// Shared type for the loading prefab, passed unchanged to the base constructor.
    /// </summary>
    public static readonly UIType UI_TYPE = new(path);


    public LoadingPanelInfo() : base(UI_TYPE) {
        
    }
}
