/// <summary>
/// Panel base holding a UIType; its hooks do nothing except OnExit, which destroys that UI through
/// the fight controller's UI manager.
/// </summary>
public abstract class AbsPanelInfo
{
    public UIType UIType { get; private set; }

    public AbsPanelInfo(UIType type)
    {
        UIType = type;
    }

    public virtual void OnEnter() { }

    public virtual void OnPause() { }

    public virtual void OnResume() { }

    public virtual void OnExit()
    {
        FightController.Instance.PanelManager.UIManager.DestroySingleUI(UIType);
    }
}
