using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ItemRulesTests
{
    /// <summary>
    /// The thousands digit picks the list; each list holds only its own item, so a wrong list finds
    /// nothing.
    /// </summary>
    [Theory]
    [InlineData(1001, "accessoryList")]
    [InlineData(2001, "skillBookList")]
    [InlineData(3001, "weaponList")]
    [InlineData(4001, "armorList")]
    [InlineData(5001, "taskItemList")]
    public void ItemIsFoundInTheListOfItsThousand(int id, string list)
    {
        ItemConfig config = Config();

        EquipmentItem item = config.FindItemByID(id);

        Assert.Equal(id, item.itemID);
        Assert.Contains(item, ListOf(config, list));
    }

    [Theory]
    [InlineData(3002)]
    [InlineData(-1)]
    public void UnknownIdFindsNothing(int id)
    {
        Assert.Null(Config().FindItemByID(id));
    }

    /// <summary>
    /// Below 1000 a bonus is added as is; from 1000 up, the part above 1000 is a percentage of the
    /// stat. Each stat starts apart so that a bonus landing on the wrong stat shows.
    /// </summary>
    [Theory]
    [InlineData(999u, new uint[] { 1099, 1199, 1299, 1399, 1499, 1599 })]
    [InlineData(1020u, new uint[] { 120, 240, 360, 480, 600, 720 })]
    public void EquipmentBonusIsFlatOrPercent(uint bonus, uint[] expected)
    {
        var item = new EquipmentItem { addStrength = bonus, addMaxHealth = bonus, addPhysicalDefence = bonus, addMagicDefence = bonus, addEvasionRate = bonus, addTauntValue = bonus };
        var property = new PlayerProperty { strength = 100, maxHealth = 200, physicalDefence = 300, magicDefence = 400, evasionRate = 500, tauntValue = 600 };

        item.ApplyTo(ref property);

        Assert.Equal(expected, new[] { property.strength, property.maxHealth, property.physicalDefence, property.magicDefence, property.evasionRate, property.tauntValue });
    }

    [Theory]
    [InlineData(CharacterCareer.战士, true)]
    [InlineData(CharacterCareer.法师, false)]
    [InlineData(CharacterCareer.辅助, true)]
    public void EquipmentFitsOnlyTheCareersItNames(CharacterCareer career, bool fits)
    {
        var item = new EquipmentItem { fitSolider = true, fitMage = false, fitAssistant = true };

        Assert.Equal(fits, item.Fit(new PlayerProperty { career = career }));
    }

    /// <summary>
    /// An ItemConfig asset as the serializer fills it: one item in each list.
    /// </summary>
    private static ItemConfig Config()
    {
        var config = ScriptableObject.CreateInstance<ItemConfig>();
        var lists = new[] { "accessoryList", "skillBookList", "weaponList", "armorList", "taskItemList" };
        for (int i = 0; i < lists.Length; i++)
        {
            var list = new List<EquipmentItem> { new EquipmentItem { itemID = (i + 1) * 1000 + 1 } };
            typeof(ItemConfig).GetField(lists[i], BindingFlags.NonPublic | BindingFlags.Instance).SetValue(config, list);
        }
        return config;
    }

    private static List<EquipmentItem> ListOf(ItemConfig config, string list) =>
        (List<EquipmentItem>)typeof(ItemConfig).GetField(list, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(config);
}
