/*
 * Keeps the player's package as a list of slots and places, finds, counts, removes, swaps and
 * equips the items in them. Start runs InitInventory, which fills the slot list from a save or
 * from the configured starting items. The other methods assume that list exists, apart from the
 * lookups, which return empty or false while it is null. Each slot holds at most one
 * InventoryItem, and the two point at each other through slot.inventoryItem and
 * invItem.inventorySlot. Every add, destroy and swap here updates both links. Update reads the B
 * and Esc keys to toggle the package, which also switches player input and fires closePackageEvent
 * on close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
	#region 正在操作的玩家属性快捷引用

	/// <summary>
	/// Only indices 0, 1 and 2 map to a party member; any other characterIndex throws.
	/// </summary>
	public PlayerProperty CurrentPlayerProperty => packageDisplayer.characterIndex switch
	{
		0 => FightPropertyManager.Instance.FlsProperty,
		1 => FightPropertyManager.Instance.AnnaProperty,
		2 => FightPropertyManager.Instance.JisProperty,
		_ => throw new ArgumentOutOfRangeException()
	};

	#endregion
	#region 保存数据转换

	/// <summary>
	/// Writes one entry per slot in slot order, with -1 for an empty slot. For example, slots
	/// holding items 5, nothing and 8 give [5, -1, 8]. InitInventory reads this back by the same
	/// index.
	/// </summary>
	public List<PackageItemData> GetPackageItemDataList()
	{
		var slots = packageEquipmentSlots;
		List<PackageItemData> data = new List<PackageItemData>(slots.Count);
		foreach(var slot in slots)
		{
			if(slot.inventoryItem == null)
			{
				data.Add(new PackageItemData(-1));
				continue;
			}
			data.Add(new PackageItemData(slot.inventoryItem.item.itemID));
		}
		return data;
	}

	#endregion
	#region 数据、变量

	/// <summary>
	///     物品预制体
	/// </summary>
	[SerializeField]
	private GameObject inventoryItemPrefab;
	/// <summary>
	/// Only the B key checks this flag; Esc and CloseInventory can still close an open package.
	/// </summary>
	[HideInInspector] public bool packageCanOpen=true;

	#region 背包相关

	[Header("背包")] [SerializeField] private GameObject packageEquipmentSlotsParent;
	[SerializeField] private PackageDisplayer packageDisplayer;

	#endregion

	#region 初始装备

	/// <summary>
	/// An entry's position in this list picks its slot, and -1 leaves that slot empty.
	/// </summary>
	[SerializeField] private List<PackageItemData> initPackageItemDataList;
	[SerializeField] private bool addInitPackageItems;

	#endregion

	/// <summary>
	///     背包空插槽列表
	/// </summary>
	private List<InventorySlot> packageEquipmentSlots;

	private static InventoryManager instance;

	public static InventoryManager Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<InventoryManager>();
			return instance;
		}
	}

	#endregion

	#region 初始化

	private void Start()
	{
		InitInventory();
	}

	private void Update()
	{
		InventoryActiveSwitchInput();
	}

	public void CloseInventory()
	{
		if (GameUIManager.Instance.package.activeSelf) PackageActiveSwitch();
	}

	#endregion

	#region 背包交互

	private void InventoryActiveSwitchInput()
	{
		if (Input.GetKeyDown(KeyCode.B)&&packageCanOpen)
		{
			Debug.Log("打开背包");
			PackageActiveSwitch();
		}

		if (Input.GetKeyDown(KeyCode.Escape) && GameUIManager.Instance.package.activeSelf)
		{
			PackageActiveSwitch();
		}
	}

	/// <summary>
	///     通过“B”键和“Esc”键开关背包界面
	/// </summary>
	public void PackageActiveSwitch()
	{
		// The reset runs before the package is hidden, so a half-dragged item goes back to its
		// slot and the details panel closes. On opening, control input is shut and the method
		// returns; on closing, input is reopened and the close event fires.
		if (GameUIManager.Instance.package.activeSelf) InventoryReset();
		GameUIManager.Instance.package.SetActive(!GameUIManager.Instance.package.activeSelf);
		if (GameUIManager.Instance.package.activeSelf)
		{
			PlayerInputManager.Instance.CloseControllInput(true);
			return;
		}

		PlayerInputManager.Instance.OpenAllInput();
		GameEventManager.Instance.closePackageEvent.Invoke();
	}

	#endregion

	#region 物品查找

	/// <summary>
	/// Returns matches in slot order, one entry per occupied slot, so the count equals how many of
	/// that item the package holds.
	/// </summary>
	public List<InventoryItem> FindItemsInPackage(Item item)
	{
		var result = new List<InventoryItem>();
		if (packageEquipmentSlots == null)
		{
			return result;
		}
		//1.找背包
		foreach (var invSlot in packageEquipmentSlots)
			if (invSlot.inventoryItem != null && invSlot.inventoryItem.item.Equals(item))
				result.Add(invSlot.inventoryItem);
		return result;
	}
	public List<InventoryItem> FindItemsInPackage(int id)
	{
		var result = new List<InventoryItem>();
		if (packageEquipmentSlots == null)
		{
			return result;
		}
		//1.找背包
		foreach (var invSlot in packageEquipmentSlots)
			if (invSlot.inventoryItem != null && invSlot.inventoryItem.item.itemID==id)
				result.Add(invSlot.inventoryItem);
		return result;
	}

	#endregion
	

	#region 物品条件检查

	/// <summary>
	///     检查物品是否足够
	/// </summary>
	/// <returns>是否足够</returns>
	public bool HasItem(int id)
	{
		if (packageEquipmentSlots == null)
		{
			return false;
		}
		return packageEquipmentSlots.Any(invSlot => invSlot.inventoryItem!=null && invSlot.inventoryItem.item.itemID==id);
	}

	public bool HasItems(Item item, int quantity)
	{
		if (quantity <= 0)
		{
			return true;
		}

		var items = FindItemsInPackage(item);
		if (items == null || items.Count == 0) return false;

		// With 2 matching slots, a quantity of 2 gives true and a quantity of 3 gives false.
		if (items.Count >= quantity) return true;

		return false;
	}

	public bool HasItems(int id, int quantity)
	{
		if (quantity <= 0)
		{
			return true;
		}

		var items = FindItemsInPackage(id);
		if (items == null || items.Count == 0) return false;

		if (items.Count >= quantity) return true;

		return false;
	}

	#endregion

	#region 物品增删

	#region 物品消耗

	/// <summary>
	/// Removal is all or nothing: no item is destroyed unless at least quantity items match. The
	/// first quantity matches in slot order are the ones destroyed.
	/// </summary>
	public bool ReduceItems(Item item, int quantity)
	{
		if (quantity <= 0)
		{
			return true;
		}

		var items = FindItemsInPackage(item);
		if (items == null || items.Count == 0) return false;

		if (items.Count >= quantity)
			for (var i = 0; i < quantity; i++)
				DestroyInventoryItem(items[i]);
		else
			return false;

		return true;
	}
	public bool ReduceItems(int id, int quantity)
	{
		if (quantity <= 0)
		{
			return true;
		}

		var items = FindItemsInPackage(id);
		if (items == null || items.Count == 0) return false;

		if (items.Count >= quantity)
		{
			Debug.Log("销毁物品："+id+" 数量："+quantity+" invItems.Count: "+items.Count);
			for (var i = 0; i < quantity; i++)
				DestroyInventoryItem(items[i]);
		}
		else
			return false;

		return true;
	}

	#endregion

	#region 物品添加

	/// <summary>
	/// Puts the item in the first empty slot and shows an item tip; if every slot is full, it shows
	/// a "bag full" tip and returns false.
	/// </summary>
	public bool AddItem(Item item)
	{
		if (AddEquipment(packageEquipmentSlots, item))
		{
			GameUIManager.Instance.ShowItemTip(item.itemName, 1);
			return true;
		}
		else
		{
			GameUIManager.Instance.messageTip.ShowTip("背包已满");
			return false;
		}
	}

	#endregion

	#region 物品销毁

	private void ReduceItemByOne(InventoryItem invItem)
	{
		DestroyInventoryItem(invItem);
	}

	public void DestroyInventoryItem(InventoryItem invItem)
	{
		if (invItem == null)
		{
			return;
		}
		// Destroy only takes effect at the end of the frame, so the slot is cleared at once; a
		// later lookup or add in the same frame then sees the slot as empty.
		invItem.inventorySlot.inventoryItem = null;
		Destroy(invItem.gameObject);
		GameUIManager.Instance.itemDetails.CloseDetails();
	}

	#endregion

	#region 物品自动装配

	private void InitInventory()
	{
		packageEquipmentSlots=new List<InventorySlot>();
		//背包容器初始化（背包界面开始时是关闭的，关闭的插槽也要取到）
		foreach (var slot in packageEquipmentSlotsParent.GetComponentsInChildren<InventorySlot>(true)) packageEquipmentSlots.Add(slot);
		//外部存档数据加载
		var dataManager = WorldDataManager.Instance;
		//1.加载存档
		if (dataManager.NeedToInitFromSaveData)
		{
			// The save list is read by slot index, so it needs at least as many entries as there
			// are slots.
			for (int i = 0; i < packageEquipmentSlots.Count; i++)
			{
				if(dataManager.Data.inventorySaveData.equipmentItemDataList[i].itemID!=-1)
					InstantiateInventoryItem(dataManager.itemConfig.FindItemByID(dataManager.Data.inventorySaveData.equipmentItemDataList[i].itemID)
						,packageEquipmentSlots[i]);
			}
		}
		//2.加载配置
		else if (addInitPackageItems)
		{
			foreach (var item in initPackageItemDataList)
			{
				if (item.itemID != -1)
				{
					// IndexOf maps a list entry to its slot, so the starting list can be no longer
					// than the slot list.
					InstantiateInventoryItem(dataManager.itemConfig.FindItemByID(item.itemID),
						packageEquipmentSlots[initPackageItemDataList.IndexOf(item)]);
				}
				
			}
		}
	}

	private bool AddEquipment(List<InventorySlot> slots, Item item)
	{
		// A null item throws here, whereas InstantiateInventoryItem just returns on null.
		if (item == null) throw new Exception("物品添加错误.");

		foreach (var slot in slots)
			if (slot.inventoryItem == null)
			{
				InstantiateInventoryItem(item, slot);
				return true;
			}

		return false;
	}

	public void InstantiateInventoryItem(Item item, InventorySlot slot)
	{
		if (item == null)
		{
			return;
		}
		// Creates the item as a child of the slot's transform, and then sets both links.
		var invItem = Instantiate(inventoryItemPrefab, slot.transform).GetComponent<InventoryItem>();
		invItem.Init(item, slot);
		slot.inventoryItem = invItem;
	}

	#endregion

	#region 物品穿戴

	/// <summary>
	///     '右键'使用：an item in the package that fits the member shown in the party panel is worn, and
	///     the item worn there before takes its slot. Task items fit no career, so they stay too.
	/// </summary>
	public void UseItem(InventoryItem invItem)
	{
		var slot = invItem.inventorySlot;
		// Nothing happens unless the item sits in a package slot and fits the member currently
		// shown.
		if (!packageEquipmentSlots.Contains(slot) || !invItem.item.Fit(CurrentPlayerProperty)) return;
		// Wear returns the ID of the item worn before. The new item's UI object is destroyed, and
		// whatever FindItemByID returns for that ID goes into the freed slot; a null result leaves
		// the slot empty.
		int wornBefore = packageDisplayer.Wear(invItem.item);
		DestroyInventoryItem(invItem);
		InstantiateInventoryItem(WorldDataManager.Instance.itemConfig.FindItemByID(wornBefore), slot);
	}

	/// <summary>
	///     Let go over another package slot, a dragged item trades places with the item there; over a
	///     gear slot of its type it is worn as by a right click; anywhere else it goes back.
	/// </summary>
	public void DropItem(InventoryItem invItem, InventorySlot slot)
	{
		var from = invItem.inventorySlot;
		// A swap happens only when both slots are package slots. The target's item, if there is
		// one, is re-initialised into the source slot, and the dragged item moves into the target.
		if (packageEquipmentSlots.Contains(from) && packageEquipmentSlots.Contains(slot))
		{
			var other = slot.inventoryItem;
			from.inventoryItem = other;
			if (other != null)
			{
				other.Init(other.item, from);
				other.DraggingItemReset();
			}
			invItem.Init(invItem.item, slot);
			slot.inventoryItem = invItem;
		}
		invItem.DraggingItemReset();
		// A gear slot is not in packageEquipmentSlots, so no swap took place and the item is still
		// in its package slot, which lets UseItem's check pass.
		if (packageDisplayer.IsGearSlotFor(slot, invItem.item)) UseItem(invItem);
	}

	#endregion

	#region 背包数据重置

	private void InventoryReset()
	{
		// Only the first child of the dragging parent is treated as the item being dragged.
		if (GameUIManager.Instance.draggingItemParent.childCount > 0)
		{
			var invItem = GameUIManager.Instance.draggingItemParent.GetChild(0).GetComponent<InventoryItem>();
			if (invItem)
			{
				invItem.DraggingItemReset();
			}
		}
		GameUIManager.Instance.itemDetails.CloseDetails();
	}

	#endregion

	#endregion
}
