using UnityEngine;

/// <summary>
/// 游戏界面管理器：the village's UI parts that the package and the story steps reach.
/// </summary>
public class GameUIManager : MonoBehaviour
{
    private static GameUIManager instance;

    public static GameUIManager Instance
    {
        get
        {
            // Found once on first access and cached after that.
            if (instance == null) instance = FindObjectOfType<GameUIManager>();
            return instance;
        }
    }

    [Header("背包")]
    public GameObject package;
    /// <summary>
    /// An item being dragged is moved under this while it follows the pointer.
    /// </summary>
    public Transform draggingItemParent;
    public InventoryItemDetails itemDetails;

    [Header("提示")]
    public MessageTip messageTip;
    public TaskTip mainTaskTip;
    public DialogPanel dialogPanel;

    [Header("目的地标记")]
    public DestinationMark destinationMark;
    public DestinationMark destinationMark2;
    public DestinationMark destinationMark3;
    public DestinationMark destinationMark4;
    public DestinationMark sideDestinationMark;
    public DestinationMark sideDestinationMark2;

    /// <summary>
    /// Tells the player what was just received, through the message tip.
    /// </summary>
    public void ShowItemTip(string itemName, int count)
    {
        messageTip.ShowTip("获得 " + itemName + " ×" + count);
    }
}
