using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 背包物品：the UI of one item in a slot. Hovering it shows the item's details; a right click uses
/// it, and the left button drags it.
/// </summary>
public class InventoryItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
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

    private void Update()
    {
        // While dragged it follows the pointer.
        if (transform.parent == GameUIManager.Instance.draggingItemParent) transform.position = Input.mousePosition;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        GameUIManager.Instance.itemDetails.ShowDetails(item);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GameUIManager.Instance.itemDetails.CloseDetails();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The item leaves its slot for draggingItemParent until it is let go.
        if (eventData.button == PointerEventData.InputButton.Left) transform.SetParent(GameUIManager.Instance.draggingItemParent);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left || transform.parent != GameUIManager.Instance.draggingItemParent) return;
        // The slot under the pointer, if any: the slot itself, or the slot of the item over it.
        var results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        InventoryManager.Instance.DropItem(this, results.Count > 0 ? results[0].gameObject.GetComponentInParent<InventorySlot>() : null);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Right) InventoryManager.Instance.UseItem(this);
    }
}
