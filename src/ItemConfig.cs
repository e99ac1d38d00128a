/*
 * Item catalogue asset, plus the item types it holds. ItemConfig keeps five inspector lists and
 * finds an item by the thousands part of its ID, which selects the single list to scan. Item
 * supplies display text and equality by ID. EquipmentItem adds stat bonuses and career flags, and
 * its ApplyTo raises six stats on a character or player, either by a flat amount or by a
 * percentage of the current value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[CreateAssetMenu(fileName = "ItemConfig", menuName = "Game Config/New ItemConfig")]
public class ItemConfig : ScriptableObject
{
    /// <summary>
    /// Each list covers one ID range through the switch in FindItemByID, so an entry whose ID falls
    /// outside its list's range is never found by ID.
    /// </summary>
    [SerializeField] private List<EquipmentItem> accessoryList; //饰品
    [SerializeField] private List<EquipmentItem> skillBookList; //技能书
    [SerializeField] private List<EquipmentItem> weaponList;    //武器
    [SerializeField] private List<EquipmentItem> armorList;     //防具
    [SerializeField] private List<EquipmentItem> taskItemList;  //任务物品

    // 根据物品ID获取对应物体
    public EquipmentItem FindItemByID(int id)
    {
        // Integer division picks the list: 1xxx accessoryList, 2xxx skillBookList, 3xxx
        // weaponList, 4xxx armorList, 5xxx taskItemList. For example, 3012 / 1000 = 3. IDs below
        // 1000, IDs of 6000 and up, and negative IDs fall through to the null return.
        int type = id / 1000;
        switch (type)
        {
            case 1:
                foreach (EquipmentItem item in accessoryList)
                {
                    Debug.Log("找到饰品");
                    if (item.itemID == id)
                        return item;
                }
                break;
            case 2:
                foreach (EquipmentItem item in skillBookList)
                {
                    Debug.Log("找到技能书");
                    if (item.itemID == id)
                        return item;
                }
                break;
            case 3:
                foreach (EquipmentItem item in weaponList)
                {
                    Debug.Log("找到防具");
                    if (item.itemID == id)
                        return item;
                }
                break;
            case 4:
                foreach (EquipmentItem item in armorList)
                {
                    Debug.Log("找到武器");
                    if (item.itemID == id)
                        return item;
                }
                break;
            case 5:
                foreach (EquipmentItem item in taskItemList)
                {
                    Debug.Log("找到任务物品");
                    if (item.itemID == id)
                        return item;
                }
                break;
        }
        Debug.Log("未找到对应物品");
        return null;
    }
    /// <summary>
    /// A new list is built on every read, in the order accessory, skill book, weapon, armor, task.
    /// Changing that list leaves the asset's lists alone, but the item objects in it are the same
    /// ones.
    /// </summary>
    public List<EquipmentItem> Items
    {
        get
        {
            List<EquipmentItem> all = new List<EquipmentItem>();
            all.AddRange(accessoryList);
            all.AddRange(skillBookList);
            all.AddRange(weaponList);
            all.AddRange(armorList);
            all.AddRange(taskItemList);
            return all;
        }
    }
}


[System.Serializable]
public class Item
{
    public string itemName;
    public int itemID;
    [TextArea] public string itemDescription;
    public ItemType itemType;
    public Sprite itemSprite;

    /// <summary>
    /// Any type not listed here gets the fallback label.
    /// </summary>
    public static string GetItemTypeName(ItemType itemType)
    {
        return itemType switch
        {
            ItemType.SkillBook => "技能书",
            ItemType.Accessory => "饰品",
            ItemType.Weapon => "武器",
            ItemType.Armor => "防具",
            ItemType.Equipment => "装备",
            _ => "未识别的类型",
        };
    }
    public override string ToString()
    {
        return "物品名称：" + itemName + "\n"
            + "物品ID：" + itemID + "\n"
            + "物品描述：" + itemDescription + "\n"
            + "物品类型：" + GetItemTypeName(itemType) + "\n";
    }

    // 比较两个物品的ID
    public override bool Equals(object obj)
    {
        // The runtime types must match exactly, so an Item and an EquipmentItem with the same ID
        // are not equal. Beyond that only itemID is compared, and GetHashCode follows the same
        // rule.
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }
        Item otherItem = (Item)obj;
        return itemID == otherItem.itemID;
    }

    public override int GetHashCode()
    {
        // Only the id, as Equals compares only the id.
        return itemID.GetHashCode();
    }

    // 是否符合职业要求（武器用不到）
    public virtual bool Fit(PlayerProperty property)
    {
        // A plain Item fits every career, and EquipmentItem overrides this with its flags.
        return true;
    }
}

/// <summary>
/// Each bonus is a uint read in one of two modes: values below 1000 are flat amounts, and values of
/// 1000 and up are percentages (see ApplyOnePropertyTo).
/// </summary>
[System.Serializable]
public class EquipmentItem : Item
{
    public uint addStrength;
    public uint addMaxHealth;
    public uint addPhysicalDefence;
    public uint addMagicDefence;
    public uint addEvasionRate;
    public uint addTauntValue;
    // 可适用的角色
    public bool fitSolider;
    public bool fitMage;
    public bool fitAssistant;

    public EquipmentItem()
    {
        // An ID of -1 divides to 0, so a fresh, unconfigured entry is never returned by
        // FindItemByID. With no flags set, it also fits no career.
        this.itemID = -1;
        this.addStrength = 0;
        this.addMaxHealth = 0;
        this.addPhysicalDefence = 0;
        this.addMagicDefence = 0;
        this.addEvasionRate = 0;
        this.addTauntValue = 0;
        this.fitSolider = false;
        this.fitMage = false;
        this.fitAssistant = false;
    }
    public List<string> FitCareers
    {
        get
        {
            // Names are added in the fixed order of the flags. The list is empty when no flag is
            // set, which leaves the career line of ToString blank.
            List<string> careers = new List<string>();
            if (fitSolider)
            {
                careers.Add("战士");
            }
            if (fitMage)
            {
                careers.Add("法师");
            }
            if (fitAssistant)
            {
                careers.Add("辅助");
            }
            return careers;
        }
    }

    public override string ToString()
    {
        return "物品名称：" + itemName + "\n"
            + "物品ID：" + itemID + "\n"
            + "物品描述：" + itemDescription + "\n"
            + "物品类型：" + Item.GetItemTypeName(itemType) + "\n"
            + "附加攻击力：" + addStrength + "\n"
            + "附加最大生命值：" + addMaxHealth + "\n"
            + "附加物抗：" + addPhysicalDefence + "\n"
            + "附加魔抗：" + addMagicDefence + "\n"
            + "附加闪避率：" + addEvasionRate + "\n"
            + "附加嘲讽值：" + addTauntValue + "\n"
            + "适合的职业：" + string.Join("、", FitCareers) + "\n";
    }

    // 根据value判断是绝对值还是相对值
    private void ApplyOnePropertyTo(uint value, ref uint target)
    {
        // Below 1000 the value is added as it stands, so 50 adds 50. From 1000 up, value - 1000 is
        // a percentage of the current target: 1020 on a strength of 200 adds 200 * 20 / 100 = 40.
        if (value < 1000)
        {
            target += value;
        }
        else
        {
            // The cast truncates toward zero, so a value of 1000 adds nothing. Since this reads
            // the current stat, applying the same items in a different order can give different
            // totals.
            target += (uint)(target * (((float)(value - 1000) / 100)));
        }
    }
    /// <summary>
    /// Changes six stats in place through ref, one after another. The PlayerProperty overload below
    /// applies the same six bonuses in the same way.
    /// </summary>
    public void ApplyTo (ref CharacterProperty characterProperty)
    {
        ApplyOnePropertyTo(this.addStrength, ref characterProperty.strength);
        ApplyOnePropertyTo(this.addMaxHealth, ref characterProperty.maxHealth);
        ApplyOnePropertyTo(this.addPhysicalDefence, ref characterProperty.physicalDefence);
        ApplyOnePropertyTo(this.addMagicDefence, ref characterProperty.magicDefence);
        ApplyOnePropertyTo(this.addEvasionRate, ref characterProperty.evasionRate);
        ApplyOnePropertyTo(this.addTauntValue, ref characterProperty.tauntValue);
    }
    public void ApplyTo (ref PlayerProperty playerProperty)
    {
        ApplyOnePropertyTo(this.addStrength, ref playerProperty.strength);
        ApplyOnePropertyTo(this.addMaxHealth, ref playerProperty.maxHealth);
        ApplyOnePropertyTo(this.addPhysicalDefence, ref playerProperty.physicalDefence);
        ApplyOnePropertyTo(this.addMagicDefence, ref playerProperty.magicDefence);
        ApplyOnePropertyTo(this.addEvasionRate, ref playerProperty.evasionRate);
        ApplyOnePropertyTo(this.addTauntValue, ref playerProperty.tauntValue);
    }
    public override bool Fit(PlayerProperty property)
    {
        // A career other than the three listed fits nothing.
        return property.career switch
        {
            CharacterCareer.战士 => fitSolider,
            CharacterCareer.法师 => fitMage,
            CharacterCareer.辅助 => fitAssistant,
            _ => false,
        };
    }
}
