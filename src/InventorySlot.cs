using UnityEngine;

/// <summary>
/// 物品插槽：one place in the package or in the shown character's gear. The item it holds is a child
/// of it.
/// </summary>
public class InventorySlot : MonoBehaviour
{
    /// <summary>
    /// The item in this slot, null when the slot is empty.
    /// </summary>
    [HideInInspector] public InventoryItem inventoryItem;
}
