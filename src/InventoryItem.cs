using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 背包物品：the UI of one item in a slot. Hovering it shows the item's details.
/// </summary>
public class InventoryItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private Image itemImage;

    public Item item { get; private set; }
    public InventorySlot inventorySlot { get; private set; }

    /// <summary>
    /// The caller sets slot.inventoryItem; this only keeps the item and its slot and shows the
    /// item's sprite.
    /// </summary>
    public void Init(Item item, InventorySlot slot)
    {
        this.item = item;
        inventorySlot = slot;
        itemImage.sprite = item.itemSprite;
    }

    /// <summary>
    /// Puts a dragged item back under its slot, where it was before the drag.
    /// </summary>
    public void DraggingItemReset()
    {
        transform.SetParent(inventorySlot.transform, false);
        transform.localPosition = Vector3.zero;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        GameUIManager.Instance.itemDetails.ShowDetails(item);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GameUIManager.Instance.itemDetails.CloseDetails();
    }
}
