/*
 * Shows a floating details panel for an item and keeps it pinned to the mouse while it is active.
 * ShowDetails opens the panel, fills in the name and the text built by EquipmentAttributesText,
 * and moves the panel to the cursor. CloseDetails hides it again. Awake has to find the camera
 * tagged "UICamera" before any of this can run.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryItemDetails : MonoBehaviour
{

	[Header("装备面板")][SerializeField] private GameObject equipmentPanel;

	[SerializeField] private Text equipmentPanelName;
	[SerializeField] private Text equipmentPanelAttributes;

	private Camera uiCamera;

	/// <summary>
	/// Input.mousePosition has z 0, so ScreenToWorldPoint alone returns a point with no depth; this
	/// adds the panel's depth in front of the UI camera, measured once in Awake, along world
	/// forward.
	/// </summary>
	private Vector3 forwardOffset;
	private void Awake()
	{
		uiCamera=GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
		
		forwardOffset=Vector3.forward*uiCamera.WorldToScreenPoint(transform.position).z;
	}

	private void Update()
	{
		if (gameObject.activeSelf)
		{
			transform.position=uiCamera.ScreenToWorldPoint(Input.mousePosition)+forwardOffset;
		}
	}

	// 显示和获取物品的类型信息
	public void ShowDetails(Item item)
	{
		equipmentPanel.SetActive(true);
		//文字信息
		equipmentPanelName.text=item.itemName;
		equipmentPanelAttributes.text=EquipmentAttributesText(item);
        
		// Moving the panel here puts it at the cursor in the same frame it opens, before Update
		// next runs.
		transform.position=uiCamera.ScreenToWorldPoint(Input.mousePosition)+forwardOffset;
	}
	
	public void CloseDetails()
	{
		equipmentPanel.SetActive(false);
	}
	
	//文字信息：物品类型、装备属性
	private string ItemTypeText(Item item)
	{
		return item.itemType switch
		{
			ItemType.Accessory => "饰品",
			ItemType.SkillBook => "技能书",
			ItemType.Weapon => "武器",
			ItemType.Armor => "防具",
			_ => "物品"
		};
	}

	private string ItemTipsText()
	{
		return "'右键'使用";
	}

	private string EquipmentAttributesText(Item item)
	{
		string attributesText = "";
		// The item must be an EquipmentItem, or this cast throws; skill books skip the stat block
		// but still get careers and description.
		EquipmentItem equipmentItem = (EquipmentItem)item;
		//需要属性
		if (equipmentItem.itemType != ItemType.SkillBook)
		{
			if (equipmentItem.addStrength > 0)
			{
				// A strength above 1000 is shown as a percentage of the amount over 1000: 1015
				// becomes "+15%", while 40 stays "+40". Stats of zero or less add no line.
				attributesText += "攻击力 +" +
				                  (equipmentItem.addStrength > 1000
					                  ? string.Format("{0}%", equipmentItem.addStrength - 1000)
					                  : string.Format("{0}", equipmentItem.addStrength)) + "\n";
			}

			if (equipmentItem.addMaxHealth > 0)
			{
				attributesText += "最大生命值 +" + equipmentItem.addMaxHealth + "\n";
			}

			if (equipmentItem.addPhysicalDefence > 0)
			{
				attributesText += "物理防御 +" + equipmentItem.addPhysicalDefence + "\n";
			}

			if (equipmentItem.addMagicDefence > 0)
			{
				attributesText += "魔法防御 +" + equipmentItem.addMagicDefence + "\n";
			}

			if (equipmentItem.addEvasionRate > 0)
			{
				attributesText += "闪避 +" + equipmentItem.addEvasionRate + "\n";
			}

			if (equipmentItem.addTauntValue > 0)
			{
				attributesText += "嘲讽值 +" + equipmentItem.addTauntValue + "\n";
			}
		}
		
		attributesText += "适配职业：" + string.Join("、", equipmentItem.FitCareers) + "\n";
		
		//描述
		attributesText += "物品描述：" + equipmentItem.itemDescription + "\n";
		return attributesText;
	}
}
