/// <summary>
/// Describes the story panel prefab; entering it resets and starts FightController's story panel.
/// </summary>
public class StoryPanelInfo : AbsPanelInfo {
    public static readonly UIType UI_TYPE = new("Prefabs/UI/Story Panel");
    
    public StoryPanelInfo() : base(UI_TYPE) { }

    public override void OnEnter() {
        base.OnEnter();
        FightController.Instance.StoryPanel.Init();
    }
}
