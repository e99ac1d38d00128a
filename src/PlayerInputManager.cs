using UnityEngine;

/// <summary>
/// 玩家输入管理器：switches the player's control on and off, for the package, dialogs and scene
/// changes.
/// </summary>
public class PlayerInputManager : MonoBehaviour
{
    private static PlayerInputManager instance;

    public static PlayerInputManager Instance
    {
        get
        {
            // Found once on first access and cached after that.
            if (instance == null) instance = FindObjectOfType<PlayerInputManager>();
            return instance;
        }
    }

    public PlayerCombatController combatController;

    /// <summary>
    /// Stops the player's control (combat); the package can still be opened and closed.
    /// With showCursor the cursor is freed for the UI.
    /// </summary>
    public void CloseControllInput(bool showCursor)
    {
        combatController.enabled = false;
        if (showCursor)
        {
            Cursor.lockState = CursorLockMode.None;
        }
    }

    /// <summary>
    /// Stops the player's control and the package key too.
    /// </summary>
    public void CloseAllInput(bool showCursor)
    {
        CloseControllInput(showCursor);
        InventoryManager.Instance.packageCanOpen = false;
    }

    /// <summary>
    /// Gives back all input and locks the cursor again for the view.
    /// </summary>
    public void OpenAllInput()
    {
        combatController.enabled = true;
        InventoryManager.Instance.packageCanOpen = true;
        Cursor.lockState = CursorLockMode.Locked;
    }
}
