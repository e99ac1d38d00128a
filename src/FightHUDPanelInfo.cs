/// <summary>
/// Describes the fight HUD panel prefab; entering it runs base setup, then initializes
/// FightController's HUD panel.
/// </summary>
public class FightHUDPanelInfo : AbsPanelInfo {
    private const string path = "Prefabs/UI/Fight HUD Panel";
    public static readonly UIType UI_TYPE = new(path);

    public FightHUDPanelInfo() : base(UI_TYPE) {}
    
    public override void OnEnter() {
        base.OnEnter();
        FightController.Instance.HUDPanel.Init();
    }
}
