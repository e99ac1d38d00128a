public class PrePlayPanelInfo : AbsPanelInfo {
    public static readonly UIType UI_TYPE = new("Prefabs/UI/Pre Play Panel");
    
    public PrePlayPanelInfo() : base(UI_TYPE) {
        
    }
    
    /// <summary>
    /// Entering the panel builds a fresh item list and registers the start button again.
    /// </summary>
    public override void OnEnter() {
        base.OnEnter();
        FightController.Instance.PrePlayPanel.Init();
    }
}
