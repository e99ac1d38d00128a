/*
 * Runs a tabbed panel with attributes, skills and buffs pages for one entity. Init wires the tab
 * buttons, opens the attributes page, registers the background with the input collector and starts
 * a coroutine that pops the panel when that background is clicked. SetEntity only stores the
 * entity. Update then fills every text and builds the skill buttons on the first frame an entity
 * is present. Clicking a skill button places the skill detail popup beside that button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterInfoPanel : MonoBehaviour
{
    [Header("Buttons")] [SerializeField] private Button attributesButton;
    [SerializeField] private Button skillsButton;
    [SerializeField] private Button buffsButton;
    
    [Header("Attributes")] [SerializeField] private GameObject attributes;
    [SerializeField] private Text characterNameText;
    [SerializeField] private Text careerText;
    [SerializeField] private Text strengthText;
    [SerializeField] private Text maxHealthText;
    [SerializeField] private Text physicalDefenceText;
    [SerializeField] private Text magicDefenceText;
    [SerializeField] private Text evasionRateText;
    [SerializeField] private Text tauntValueText;
    [SerializeField] private Text skillNameText;
    [SerializeField] private Text skillDescription;

    [Header("Skills")] [SerializeField] private GameObject skills;
    [SerializeField] private GameObject skillInfo;
    [SerializeField] private Transform content;
    [SerializeField] private Button buttonPrefab;
    [SerializeField] private GameObject background;
    
    [Header("Buffs")]
    [SerializeField] private GameObject buffs;
    [SerializeField] private Text buffText;
    
    /// <summary>
    /// Set once the board has been filled, so the skill buttons are instantiated only once. Nothing
    /// shown resets it, so the texts keep the values read on that frame.
    /// </summary>
    private bool isInit = false;
    /// <summary>
    /// The ID returned when the background is registered. WaitForExit compares incoming click IDs
    /// against it.
    /// </summary>
    private uint id;
    
    private AbsEntity entity;

    private void Update()
    {
        // Update polls because the entity may arrive after Init. Until then, UpdateDisplayBoard
        // returns at once.
        UpdateDisplayBoard();
    }

    public void Init()
    {
        attributesButton.onClick.AddListener(ShowAttributes);
        skillsButton.onClick.AddListener(ShowSkills);
        buffsButton.onClick.AddListener(ShowBuffs);
        attributes.SetActive(true);
        skills.SetActive(false);
        skillInfo.SetActive(false);
        buffs.SetActive(false);
        // Registering the background makes clicks on it come back from the input collector
        // carrying this id.
        id = FightController.Instance.InputCollector.RegisterUIObject(background);
        StartCoroutine(WaitForExit());
    }


    private IEnumerator WaitForExit()
    {
        IEnumerator<UIClickInput> it = FightController.Instance.InputCollector.WaitForUIObjectClick();
        // Advances the collector's enumerator by hand, one step per frame through the yield below.
        // If the enumerator ends without a matching click, the coroutine ends and the panel is not
        // popped.
        while (it.MoveNext())
        {
            UIClickInput input = it.Current;
            if (input != null)
            {
                Debug.Log("input: " + input.ID + ", this: " + id);
            }
            // Clicks on other registered objects are logged and ignored, and waiting continues.
            if (input != null && input.ID == id)
            {
                FightController.Instance.PanelManager.Pop();
                yield break;
            }
            yield return null;
        }
        
    }

    public void SetEntity(AbsEntity entity)
    {
        this.entity = entity;
    }

    private void UpdateDisplayBoard()
    {
        if (entity == null) return;
        if (isInit) return;

        isInit = true;
        characterNameText.text = entity.entityName;
        careerText.text = "职业：" + EntityTagHelper.GetRoleTagNameByTag(entity.roleTag);
        strengthText.text = "攻击力：" + entity.property.ATK;
        maxHealthText.text = "最大生命值：" + entity.property.MAX_HP;
        physicalDefenceText.text = "物理防御：" + entity.property.PRES;
        magicDefenceText.text = "魔法防御：" + entity.property.MRES;
        evasionRateText.text = "闪避率：" + entity.property.DR;
        tauntValueText.text = "嘲讽值：" + entity.property.TAUNT;
        if (entity.NormalSkill != null)
        {
            // Each non-null skill slot gets its own button, in the order normal, first, second,
            // third and fourth. Empty slots are skipped without leaving a gap. Each lambda
            // captures its own newButton, so the popup opens beside the button that was clicked.
            Button newButton = Instantiate(buttonPrefab, content);
            newButton.GetComponentInChildren<Text>().text = "普攻：" + entity.NormalSkill.Name;
            newButton.onClick.AddListener(() => { ShowSkillDetail(newButton, entity.NormalSkill); }); 
        }

        if (entity.FirstSkill != null)
        {
            Button newButton = Instantiate(buttonPrefab, content);
            newButton.GetComponentInChildren<Text>().text = "技能一：" + entity.FirstSkill.Name;
            newButton.onClick.AddListener(() => { ShowSkillDetail(newButton, entity.FirstSkill); }); 
        }


        if (entity.SecondSkill != null)
        {
            Button newButton = Instantiate(buttonPrefab, content);
            newButton.GetComponentInChildren<Text>().text = "技能二：" + entity.SecondSkill.Name;
            newButton.onClick.AddListener(() => { ShowSkillDetail(newButton, entity.SecondSkill); }); 
        }

        if (entity.ThirdSkill != null)
        {
            Button newButton = Instantiate(buttonPrefab, content);
            newButton.GetComponentInChildren<Text>().text = "技能三：" + entity.ThirdSkill.Name;
            newButton.onClick.AddListener(() => { ShowSkillDetail(newButton, entity.ThirdSkill); }); 
        }
        if (entity.FourthSkill != null)
        {
            Button newButton = Instantiate(buttonPrefab, content);
            newButton.GetComponentInChildren<Text>().text = "技能四：" + entity.FourthSkill.Name;
            newButton.onClick.AddListener(() => { ShowSkillDetail(newButton, entity.FourthSkill); }); 
        }
        
        List<AbsBuff> buffs = FightController.Instance.BuffManager.GetBuffsOf(entity);
        // Buffs with any other tag appear in neither list.
        List<AbsBuff> positiveBuffs = buffs.FindAll(buff => buff.tag == BuffTag.BUFF);
        List<AbsBuff> negativeBuffs = buffs.FindAll(buff => buff.tag == BuffTag.DEBUFF);

        // The text uses rich-text color tags and is built up by concatenation. All three headers
        // are written even when a section has no entries.
        buffText.text = "<color=blue>BUFF：</color>\n";
        foreach (AbsBuff buff in positiveBuffs)
        {
            buffText.text += buff.Name + "：" + buff.Description + "\n";
        }

        buffText.text += "\n<color=red>DEBUFF：</color>\n";
        foreach (AbsBuff buff in negativeBuffs)
        {
            buffText.text += buff.Name + "：" + buff.Description + "\n";
        }

        buffText.text += "\n<color=yellow>特殊效果：</color>\n";
        // Special effects come from the entity itself, not from the buff manager.
        foreach (AbsSpecialEffect specialEffect in entity.SpecialEffects)
        {
            buffText.text += specialEffect.Name + "：" + specialEffect.Description + "\n";
        }
    }

    private void ShowAttributes()
    {
        // Each tab hides the skill detail popup first, so a popup opened on the skills page does
        // not stay over another page.
        skillInfo.SetActive(false);
        skills.SetActive(false);
        buffs.SetActive(false);
        attributes.SetActive(true);
    }

    private void ShowSkills()
    {
        skillInfo.SetActive(false);
        attributes.SetActive(false);
        buffs.SetActive(false);
        skills.SetActive(true);
    }

    private void ShowBuffs()
    {
        skillInfo.SetActive(false);
        attributes.SetActive(false);
        skills.SetActive(false);
        buffs.SetActive(true);
    }

    private void ShowSkillDetail(Button button, AbsSkill skill)
    {
        Vector3 buttonPosition = button.GetComponent<RectTransform>().position;

        // Keeps the button's y and z and shifts x by 530. For example, a button at x 200 puts the
        // popup at x 730, level with that button's row.
        Vector3 newPosition = new Vector3(buttonPosition.x + 530, buttonPosition.y, buttonPosition.z);
        skillInfo.transform.position = newPosition;
        skillNameText.text = skill.Name;
        skillDescription.text = skill.Description;
        skillInfo.SetActive(true);
    }
}
