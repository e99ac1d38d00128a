using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 可拾取物品：an item lying in the village; a click puts it in the package and raises
/// pickUpItemEvent with its id. With the package full it stays where it is.
/// </summary>
public class PickUpItem : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private int itemID;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!InventoryManager.Instance.AddItem(WorldDataManager.Instance.itemConfig.FindItemByID(itemID)))
        {
            return;
        }
        GameEventManager.Instance.pickUpItemEvent.Invoke(itemID);
        Destroy(gameObject);
    }
}
