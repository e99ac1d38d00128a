using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 游戏事件管理器：the village's events. It lives in the main scene, so the listeners of a scene go
/// with it when the scene is loaded again.
/// </summary>
public class GameEventManager : MonoBehaviour
{
    private static GameEventManager instance;

    public static GameEventManager Instance
    {
        get
        {
            // Found once on first access and cached after that.
            if (instance == null) instance = FindObjectOfType<GameEventManager>();
            return instance;
        }
    }

    /// <summary>
    /// Raised when the opening story setting has been shown.
    /// </summary>
    public readonly UnityEvent storySettingEndEvent = new();

    /// <summary>
    /// Raised with the dialog that has just ended.
    /// </summary>
    public readonly UnityEvent<DialogConfig> dialogConfigEndEvent = new();

    /// <summary>
    /// Raised with the id of an item picked up in the world.
    /// </summary>
    public readonly UnityEvent<int> pickUpItemEvent = new();

    /// <summary>
    /// Raised each time the package is closed.
    /// </summary>
    public readonly UnityEvent closePackageEvent = new();
}
