/*
 * Drives a package screen that lets the player step through party members, showing each one's
 * stats, portrait and worn gear, and wear items onto the shown member. Members are kept as string
 * keys in a list indexed by characterIndex. ShowCharacter maps the current key to a recalculated
 * property set from FightPropertyManager and a sprite, while UpdateEquipedEquipments rebuilds the
 * five gear slots from item IDs. Update keeps the list in step with FightPropertyManager.hasJs
 * every frame and rewrites the attribute texts, so stat changes appear without an explicit
 * refresh. InitCharacterChangeButton must fill the list before any lookup by characterIndex.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
 
 
public class PackageDisplayer : MonoBehaviour
{ 
 
    /// <summary>
    /// Stat set of the member on show; it is replaced by each ShowCharacter call and read every
    /// frame by UpdateAttributesText.
    /// </summary>
    private PlayerProperty _playerProperty;
 
    [Header("EquipedEquipments")]
    [SerializeField] private InventorySlot packageWeaponSlot;
    [SerializeField] private InventorySlot packageArmorSlot;
    [SerializeField] private InventorySlot packageAccessorySlot;
    [SerializeField] private InventorySlot packageSkillBookSlot1;
    [SerializeField] private InventorySlot packageSkillBookSlot2;
 
 
    [Header("Buttons")]
    [SerializeField] private Button attributesButton;
    [SerializeField] private Button characterInfoButton;
    [SerializeField] private Button leftButton;
    [SerializeField] private Button rightButton;
    [SerializeField] private Button distrustButton;
 
 
    [Header("Attributes")]
    [SerializeField] private Text characterNameText;
    [SerializeField] private Text careerText;
    [SerializeField] private Text strengthText;
    [SerializeField] private Text maxHealthText;
    [SerializeField] private Text physicalDefenceText;
    [SerializeField] private Text magicDefenceText;
    [SerializeField] private Text evasionRateText;
    [SerializeField] private Text tauntValueText;
 
 
    [Header("Attributes&CharacterInfo")]
    [SerializeField] private GameObject attributes;
    [SerializeField] private GameObject characterInfo;
    [SerializeField] private Text characterInfoText;
    [SerializeField] private Image characterImage;
 
    [Header("PlayerSprite")]
    [SerializeField] private Sprite flsSprite;
    [SerializeField] private Sprite jsSprite;
    [SerializeField] private Sprite annaSprite;
 
    /// <summary>
    /// Position of the shown member in characterNameList; it starts at 0 (Fls) and is moved by the
    /// left and right buttons, Update and DistrustJs.
    /// </summary>
    public int characterIndex { get; private set; }
    /// <summary>
    /// Member keys in display order: Fls and Anna from InitCharacterChangeButton, then Js appended
    /// by Update while hasJs is set, so Js is always last, at index 2.
    /// </summary>
    private List<string> characterNameList = new List<string>();
 
    private void Awake()
    {
        // Recalculates before reading FlsProperty so the first stats shown are fresh.
        FightPropertyManager.Instance.ReCalculate();
        _playerProperty = FightPropertyManager.Instance.FlsProperty;
        attributesButton.onClick.AddListener(ShowAttributes);
        characterInfoButton.onClick.AddListener(ShowCharacterInfo);
 
        attributes.SetActive(true);
        characterInfo.SetActive(false);
        // Must run before the lookup below, since the list is empty until it is filled here.
        InitCharacterChangeButton();
        ShowCharacter(characterNameList[characterIndex]);
        distrustButton.gameObject.SetActive(false);
    }
 
    private void Update()
    {
        // Mirrors FightPropertyManager.hasJs into the list each frame; the Contains checks keep at
        // most one Js entry.
        if (FightPropertyManager.Instance.hasJs)
        {
            if (!characterNameList.Contains("Js"))
            {
                characterNameList.Add("Js");
            }
        }
        else
        {
            if (characterNameList.Contains("Js"))
            {
                characterNameList.Remove("Js");
            }
        } 
        // The list shrinks when Js is dismissed, so an index left past the end is reset to Fls,
        // who is then shown.
        if (characterIndex >= characterNameList.Count)
        {
            characterIndex = 0;
            ShowCharacter(characterNameList[characterIndex]);
            UpdateEquipedEquipments();
        }
        // Rewritten every frame, so the texts follow stat changes made elsewhere.
        UpdateAttributesText();
    }
 
    private void OnEnable()
    {
        // OnEnable follows Awake on first activation, so the list is already filled when it is
        // indexed here.
        UpdateAttributesText();
        ShowCharacter(characterNameList[characterIndex]);
    }
 
    //玩家角色转换相关方法
    private void InitCharacterChangeButton()
    {
        characterNameList.Add("Fls");
        characterNameList.Add("Anna");
        characterIndex = 0;
        UpdateEquipedEquipments();
 
        leftButton.onClick.AddListener(ShowLeftCharacter);
        rightButton.onClick.AddListener(ShowRightCharacter);
        distrustButton.onClick.AddListener(DistrustJs);
 
    }
 
    private void ShowLeftCharacter()
    {
        // Stops at the first member rather than wrapping around.
        if (characterIndex > 0)
        {
            characterIndex--;
            ShowCharacter(characterNameList[characterIndex]);
            UpdateEquipedEquipments();
        }
    }
 
    private void ShowRightCharacter()
    {
        // Stops at the last member; with Js present that is index 2.
        if (characterIndex < (characterNameList.Count - 1))
        {
            characterIndex++;
            ShowCharacter(characterNameList[characterIndex]);
            UpdateEquipedEquipments();
        }
    }
 
    private void ShowCharacter(string name)
    {
        // Only Js can be dismissed, so the dismiss button shows just for that key.
        distrustButton.gameObject.SetActive(name.Equals("Js"));
        Debug.Log($"显示{name}信息");
        // Recalculated on every switch so the property set read below is fresh; Wear relies on
        // this to show new stats.
        FightPropertyManager.Instance.ReCalculate();
        // Unknown keys throw ArgumentOutOfRangeException; only Fls, Js and Anna are valid here and
        // in the sprite lookup below.
        _playerProperty = name switch
        {
            "Fls" => FightPropertyManager.Instance.FlsProperty,
            "Js" => FightPropertyManager.Instance.JisProperty,
            "Anna" => FightPropertyManager.Instance.AnnaProperty,
            _ => throw new ArgumentOutOfRangeException(nameof(name), name, null)
        };
        characterImage.sprite = name switch
        {
            "Fls" => flsSprite,
            "Js" => jsSprite,
            "Anna" => annaSprite,
            _ => throw new ArgumentOutOfRangeException(nameof(name), name, null)
        };
    }
 
 
    private void ShowAttributes()
    {
        attributes.SetActive(true);
        characterInfo.SetActive(false);
    }
 
    private void ShowCharacterInfo()
    {
        attributes.SetActive(false);
        characterInfo.SetActive(true);
    }
 
    private void UpdateAttributesText()
    {
        // The name comes from the list key and the rest from _playerProperty, so both must refer
        // to the same member.
        characterNameText.text = GetCharacterName(characterNameList[characterIndex]);
        careerText.text = _playerProperty.career.GetCareerName();
        strengthText.text = _playerProperty.strength.ToString();
        maxHealthText.text = _playerProperty.maxHealth.ToString();
        physicalDefenceText.text = _playerProperty.physicalDefence.ToString();
        magicDefenceText.text = _playerProperty.magicDefence.ToString();
        evasionRateText.text = _playerProperty.evasionRate.ToString();
        tauntValueText.text = _playerProperty.tauntValue.ToString();
        characterInfoText.text = _playerProperty.characterInfo;
    }
 
    //更新当前人物装备栏的装备
    private void UpdateEquipedEquipments()
    {
        var manager = InventoryManager.Instance;
 
        // A slot counts as filled when it has more than one child; its second child is taken as
        // the shown item and destroyed, while the first is kept.
        if (packageWeaponSlot.transform.childCount > 1)
        {
            manager.DestroyInventoryItem(packageWeaponSlot.transform.GetChild(1)?.GetComponent<InventoryItem>());
        }
        if (packageArmorSlot.transform.childCount > 1)
        {
            manager.DestroyInventoryItem(packageArmorSlot.transform.GetChild(1)?.GetComponent<InventoryItem>());
        }
        if (packageAccessorySlot.transform.childCount > 1)
        {
            manager.DestroyInventoryItem(packageAccessorySlot.transform.GetChild(1)?.GetComponent<InventoryItem>());
        }
        if (packageSkillBookSlot1.transform.childCount > 1)
        {
            manager.DestroyInventoryItem(packageSkillBookSlot1.transform.GetChild(1)?.GetComponent<InventoryItem>());
        }
        if (packageSkillBookSlot2.transform.childCount > 1)
        {
            manager.DestroyInventoryItem(packageSkillBookSlot2.transform.GetChild(1)?.GetComponent<InventoryItem>());
        }
        
        
        // Slots are refilled from the equipment IDs in InventoryManager.CurrentPlayerProperty,
        // each looked up in itemConfig with FindItemByID.
        manager.InstantiateInventoryItem(WorldDataManager.Instance.itemConfig.FindItemByID(InventoryManager.Instance.CurrentPlayerProperty.weaponID), packageWeaponSlot);
        manager.InstantiateInventoryItem(WorldDataManager.Instance.itemConfig.FindItemByID(InventoryManager.Instance.CurrentPlayerProperty.armorID), packageArmorSlot);
        manager.InstantiateInventoryItem(WorldDataManager.Instance.itemConfig.FindItemByID(InventoryManager.Instance.CurrentPlayerProperty.accessoryID), packageAccessorySlot);
        manager.InstantiateInventoryItem(WorldDataManager.Instance.itemConfig.FindItemByID(InventoryManager.Instance.CurrentPlayerProperty.skillBookID1), packageSkillBookSlot1);
        manager.InstantiateInventoryItem(WorldDataManager.Instance.itemConfig.FindItemByID(InventoryManager.Instance.CurrentPlayerProperty.skillBookID2), packageSkillBookSlot2);
    }
 
    /// <summary>
    /// 穿戴：the shown member wears the item in the place of its type, a skill book in the first free
    /// of the two, else the first; the gear slots and stats show it at once. Returns the id of the
    /// item worn there before.
    /// </summary>
    public int Wear(Item item)
    {
        var save = WorldDataManager.Instance.Data.playerSaveData;
        // Picks the equipment record of the shown member by its list key; an unknown key throws.
        var equipments = characterNameList[characterIndex] switch
        {
            "Fls" => save.flsEquipments,
            "Js" => save.JsEquipments,
            "Anna" => save.AnnaEquipments,
            _ => throw new ArgumentOutOfRangeException()
        };
        // Skill book example: with slot 1 filled and slot 2 empty the book goes to skillBookID2;
        // with both empty, both full or only slot 2 filled it goes to skillBookID1. Any type other
        // than weapon, armor or accessory reaches these two branches.
        int wornBefore = item.itemType switch
        {
            ItemType.Weapon => Swap(ref equipments.weaponID),
            ItemType.Armor => Swap(ref equipments.armorID),
            ItemType.Accessory => Swap(ref equipments.accessoryID),
            _ when packageSkillBookSlot1.inventoryItem != null && packageSkillBookSlot2.inventoryItem == null => Swap(ref equipments.skillBookID2),
            _ => Swap(ref equipments.skillBookID1)
        };
        // ShowCharacter goes first so the stats are recalculated before the texts are rewritten.
        ShowCharacter(characterNameList[characterIndex]);
        UpdateEquipedEquipments();
        UpdateAttributesText();
        return wornBefore;

        // Stores the new item's ID in the given place and returns the ID it held.
        int Swap(ref int place)
        {
            int before = place;
            place = item.itemID;
            return before;
        }
    }
 
    /// <summary>
    /// Whether the slot is one of the gear slots that items of this item's type are worn in.
    /// </summary>
    public bool IsGearSlotFor(InventorySlot slot, Item item) => item.itemType switch
    {
        ItemType.Weapon => slot == packageWeaponSlot,
        ItemType.Armor => slot == packageArmorSlot,
        ItemType.Accessory => slot == packageAccessorySlot,
        ItemType.SkillBook => slot == packageSkillBookSlot1 || slot == packageSkillBookSlot2,
        _ => false
    };
 
    /// <summary>
    /// Maps a member key to its display name, returning "UnKown" for any other key instead of
    /// throwing.
    /// </summary>
    private string GetCharacterName(string _name)
    {
        if (_name.Equals("Fls"))
        {
            return "菲利斯";
        }
        else if (_name.Equals("Js"))
        {
            return "基斯";
        }
        else if(_name.Equals("Anna"))
        {
            return "安娜";
        }
        else{
            return "UnKown";
        }  
    }
 
    private void DistrustJs()
    {
        // Switches to Fls at index 0 before removing Js, so characterIndex never points past
        // the shortened list.
        characterIndex = 0;
        ShowCharacter(characterNameList[characterIndex]);
        UpdateEquipedEquipments();
        characterNameList.Remove("Js");
        // Clearing hasJs keeps Update from appending Js again on the next frame.
        FightPropertyManager.Instance.hasJs = false;
    }
}
 
 
 
/// <summary>
/// Pairs an equipment ID with a model object; Serializable lets Unity store and edit it inside
/// serialized fields.
/// </summary>
[Serializable]
public class PlayerEquipmentModel
{
    public int equipmentID;
    public GameObject equipmentModel;
}
