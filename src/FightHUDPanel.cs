/*
 * Drives the fight heads-up display. Awake prepares empty collections, and Init registers the five
 * action buttons with the fight's input collector and builds the party avatar list. After that,
 * Update rebuilds every section each frame from live FightController state, such as the current
 * entity, scheduler index, buffs and stage. Other code feeds the panel through public calls:
 * ChangeState picks which button group is visible, Notice and ShowDamageText add timed elements
 * that the per-frame updates expire, and ShowBossInfo starts boss tracking. RoundCount and
 * IsMineTurn are written from outside and echoed into the round label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microlight.MicroBar;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class FightHUDPanel : MonoBehaviour {
    public enum HUDPanelState {
        SkillSelect, TargetSelect, TargetConfirm, Releasing, None
    }

    // 回合信息
    [Header("Round Info")] [SerializeField]
    private Text roundInfoText;
    /// <summary>
    /// Written by outside code and read every frame by UpdateRoundInfo; this panel never changes
    /// it.
    /// </summary>
    public int RoundCount = 0;
    public bool IsMineTurn;
    
    // 技能信息版
    [Header("SkillInfoBoard")]
    [SerializeField] private GameObject skillInfo;
    [SerializeField] private Text skillNameText;
    [SerializeField] private Text skillDescriptionText;
    
    // 菜单按钮
    [Header("Menu Buttons")]
    [SerializeField] private Button exitButton;
    [SerializeField] private Button cameraButton;

    // Boss 血条信息
    [Header("Boss Info")] 
    [SerializeField] private GameObject bossInfo;
    [SerializeField] private MicroBar bossHealthBar;
    [SerializeField] private Text bossName;
    [SerializeField] private Text bossHealthText;
    [SerializeField] private Text bossBuffCountText;
    [SerializeField] private Text bossDebuffCountText;


    // 选择敌人的按钮
    [Header("Target Buttons")] 
    [SerializeField] private GameObject skillConfirmButtons;
    /// <summary>
    /// Ids returned by the input collector when Init registers the matching inner buttons; they
    /// stay 0 until Init runs.
    /// </summary>
    public uint ConfirmButton { get; private set; }
    public uint CancelButton { get; private set; }
    [SerializeField] private Button innerConfirmButton;
    [SerializeField] private Button innerCancelButton;
    
    // 技能按钮列表
    [Header("Skill Buttons")]
    [SerializeField] private GameObject skills;
    /// <summary>
    /// Collector ids for the three skill buttons, assigned in Init.
    /// </summary>
    public uint SimpleSkillButton { get; private set; }
    public uint FirstSkillButton { get; private set; }
    public uint SecondSkillButton { get; private set; }
    [SerializeField] private Button innerSimpleSkillButton;
    [SerializeField] private Button innerFirstSkillButton;
    [SerializeField] private Button innerSecondSkillButton;

    
    
    // 画布
    [Header("Canvases")]
    [SerializeField] private GameObject noticeCanvas;
    [SerializeField] private GameObject aboveHeadCanvas;
    [SerializeField] private GameObject damageTextCanvas;

    
    
    // 角色详情滚动图
    [Header("Entity Scroll")]
    [SerializeField] private Transform playerList;
    
    
    // 步骤列表
    [Header("Step List")]
    [SerializeField] private GameObject stepList;
    [SerializeField] private Transform stepListContent;

    
    
    // 预制体
    [Header("Prefabs")]
    [SerializeField] private Notice noticePrefab;
    /// <summary>
    /// Holds notices in arrival order; a notice's place in the queue sets its vertical slot, and
    /// only the head is checked for expiry.
    /// </summary>
    private Queue<Notice> noticeQueue;
    [SerializeField] private AboveHeadUI aboveHeadUIPrefab;
    [SerializeField] private Text damageTextPrefab;
    [SerializeField] private Button avatarButtonPrefab;
    [SerializeField] private GameObject markIconPrefab;
    [SerializeField] private GameObject stepListAvatarPrefab;
    /// <summary>
    /// Pairs each damage text with its remaining lifetime in seconds, which UpdateDamageTexts
    /// counts down.
    /// </summary>
    private List<(Text, float)> damageTexts;
    
    /// <summary>
    /// Stays null until ShowBossInfo accepts a boss; while it is null, UpdateBossInfo does nothing.
    /// </summary>
    private AbsEntity bossEntity;
    
    public HUDPanelState State { get; private set; }
    
    
    
    private void Awake() {
        // Starts in None, which hides both button groups, with no notices, damage texts or boss.
        State = HUDPanelState.None;
        noticeQueue = new Queue<Notice>();
        damageTexts = new List<(Text, float)>();
        bossEntity = null;
    }

    private void Start() {
        // Leaving the fight reports -1 both as the stored result and as the argument of the fight
        // end event.
        exitButton.onClick.AddListener(() => {
            FightDataManager.Instance.FightResult = -1;
            FightDataManager.Instance.FightEndEvent.Invoke(-1);
        });
        
        cameraButton.onClick.AddListener(() => {
           FightController.Instance.CameraManager.ChangeFightCameraState();
        });
    }

    /// <summary>
    /// Every section is rebuilt from current fight state each frame rather than on change events.
    /// </summary>
    private void Update() {
        UpdateRoundInfo();
        UpdateNotices();
        UpdateDisplay();
        UpdateDamageTexts();
        UpdateSkillsButtonInfo();
        UpdateEntityScroll();
        UpdateSkillInfo();
        UpdateBossInfo();
        UpdateStepList();
    }

    public void Init() {
        var inputCollector = FightController.Instance.InputCollector;
        // The callbacks are empty because the panel only keeps the returned ids; clicks are
        // observed elsewhere through those ids.
        ConfirmButton = inputCollector.RegisterButton(innerConfirmButton, () => { });
        CancelButton = inputCollector.RegisterButton(innerCancelButton, () => { });
        SimpleSkillButton = inputCollector.RegisterButton(innerSimpleSkillButton, () => { });
        FirstSkillButton = inputCollector.RegisterButton(innerFirstSkillButton, () => { });
        SecondSkillButton = inputCollector.RegisterButton(innerSecondSkillButton, () => { });
        
        InitEntityScroll();
        
        // Applies the current State at once instead of waiting for the next Update.
        UpdateDisplay();
    }

    public void Notice(string content) {
        var notice = Instantiate(noticePrefab, noticeCanvas.transform);
        notice.Content = content;
        // Stacks notices downward in 60-unit slots: with two already queued, the new one sits at y
        // = -120.
        notice.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -60 * noticeQueue.Count);
        Debug.Log(notice.transform.localPosition);
        notice.gameObject.SetActive(true);
        noticeQueue.Enqueue(notice);
    }

    public void ShowDamageText(AbsEntity entity, ulong damage) {
        ShowDamageText(entity, damage.ToString());
    }

    public void ShowDamageText(AbsEntity entity, string text) {
        var damageText = Instantiate(damageTextPrefab, damageTextCanvas.transform);
        var rect = damageText.GetComponent<RectTransform>();
        var pos = entity.transform.position;
        // Anchors the text at half the entity's height; it is positioned once and does not follow
        // the entity afterward.
        pos.y += entity.height / 2f;
        rect.position = Camera.main!.WorldToScreenPoint(pos);
        damageText.text = text;
        // The text lives 1.5 seconds before UpdateDamageTexts destroys it.
        damageTexts.Add((damageText, 1.5f));
    }

    /// <summary>
    /// Returns the instance so the caller decides when to remove it; nothing in this panel tracks
    /// or destroys it.
    /// </summary>
    public GameObject ShowMarkIcon(AbsEntity entity) {
        Debug.Log("显示标记图标");
        var markIcon = Instantiate(markIconPrefab, aboveHeadCanvas.transform);
        markIcon.GetComponent<RectTransform>().position = Camera.main!.WorldToScreenPoint(entity.transform.position);
        return markIcon;
    }

    public void AddAboveHeadUI(AbsEntity entity) {
        var aboveHeadUI = Instantiate(aboveHeadUIPrefab, aboveHeadCanvas.transform);
        aboveHeadUI.GetComponent<AboveHeadUI>().SetEntity(entity);
        var pos = entity.transform.localPosition;
        // Raises the UI 1.7 units above the entity's local position; the AboveHeadUI receives the
        // entity itself through SetEntity.
        pos.y += 1.7f;
        aboveHeadUI.transform.localPosition = pos;
    }

    public void ShowBossInfo(AbsEntity entity) {
        // Any entity without the BOSS role tag leaves the boss section untouched.
        if (entity.roleTag != EntityRoleTag.BOSS) return;
        Debug.Log("显示 BOSS 信息");
        bossEntity = entity; 
        bossInfo.SetActive(true);
        // The bar is sized to MAX_HP only here; later frames only update its value, in
        // UpdateBossInfo.
        bossHealthBar.Initialize(entity.property.MAX_HP);
        bossName.text = entity.entityName;
        bossHealthText.text = entity.property.HP.ToString();
    }

    public void ChangeState(HUDPanelState state) {
        State = state;
    }

    private void UpdateDisplay() {
        // TargetSelect shows the cancel button but hides confirm, TargetConfirm shows both, and
        // None and Releasing hide both groups.
        switch (State) {
            case HUDPanelState.SkillSelect:
                skills.SetActive(true);
                skillConfirmButtons.SetActive(false);
                break;
            case HUDPanelState.TargetSelect:
                skills.SetActive(false);
                skillConfirmButtons.SetActive(true);
                innerConfirmButton.gameObject.SetActive(false);
                break;
            case HUDPanelState.TargetConfirm:
                skills.SetActive(false);
                skillConfirmButtons.SetActive(true);
                innerConfirmButton.gameObject.SetActive(true);
                break;
            case HUDPanelState.None:
                skills.SetActive(false);
                skillConfirmButtons.SetActive(false);
                break;
            case HUDPanelState.Releasing:
                skills.SetActive(false);
                skillConfirmButtons.SetActive(false);
                break;
            default:
                // Any HUDPanelState value not listed above throws.
                throw new ArgumentOutOfRangeException();
        }
    }
    private void UpdateDamageTexts() {
        if (damageTexts == null) {
            return;
        }
        // Expired entries are set to null in place instead of removed, so indices stay valid
        // during the loop; the filter below then drops them. Example: with 0.02 s left and a 0.03
        // s frame, time becomes -0.01 and the text is destroyed.
        for (var i = 0; i < damageTexts.Count; i++) {
            var (text, time) = damageTexts[i];
            time -= Time.deltaTime;
            if (time <= 0) {
                Destroy(text.gameObject);
                damageTexts[i] = (null, 0);
            }
            else {
                damageTexts[i] = (text, time);
            }
        }
        damageTexts = damageTexts.Where((pair) => pair.Item1 != null).ToList();
    }

    private void UpdateNotices() {
        if (noticeQueue.Count <= 0) {
            return;
        }
        // Only the head is examined, so at most one notice is removed per frame, and a later
        // notice that expires first waits behind it.
        var notice = noticeQueue.Peek();
        if (notice.time <= 0) {
            noticeQueue.Dequeue();
            Destroy(notice.gameObject);
            Debug.Log($"pop notice, {noticeQueue.Count} left.");
            foreach (var n in noticeQueue) {
                // Moves each remaining notice up one 60-unit slot so the stack stays packed from y
                // = 0.
                n.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, 60);
            }
        }
    }
    
    private void UpdateRoundInfo() {
        // The label reads "our turn" or "enemy turn", followed by the round number.
        var tag = IsMineTurn ? "我方回合" : "敌方回合";
        roundInfoText.text = $"{tag} - {RoundCount}";
    }
    
    private void InitEntityScroll() {
        var i = 0;
        foreach (var entity in FightController.Instance.EntityManager.PlayerEntities) {
            var avatarButton = Instantiate(avatarButtonPrefab, playerList);
            avatarButton.transform.Find("avatar").Find("icon").GetComponent<Image>().sprite = entity.UIInfo.avatar;
            avatarButton.transform.Find("Name").GetComponent<Text>().text = entity.entityName;
            // i is incremented before it is shown, so order numbers start at 1.
            i++;
            avatarButton.transform.Find("Order").GetComponent<Text>().text = i.ToString();
            avatarButton.transform.Find("AKT").GetComponent<Text>().text = "攻击力:" + entity.property.ATK;
            avatarButton.transform.Find("Career").GetComponent<Text>().text = EntityTagHelper.GetRoleTagNameByTag(entity.roleTag);
            var bar = avatarButton.transform.Find("Health Bar").GetComponent<MicroBar>();
            bar.Initialize(entity.property.MAX_HP);
            bar.UpdateHealthBar(entity.property.HP, true);
            avatarButton.onClick.AddListener(() => {
                ShowCharacterInfoPanel(entity);
            });
        }
    }

    private void UpdateEntityScroll() {
        for (var i = 0; i < playerList.childCount; i++) {
            // Depends on child i having been created from PlayerEntities[i] in InitEntityScroll,
            // in the same order.
            var entity = FightController.Instance.EntityManager.PlayerEntities[i];
            var bar = playerList.GetChild(i).transform.Find("Health Bar").GetComponent<MicroBar>();
            bar.Initialize(entity.property.MAX_HP);
            bar.UpdateHealthBar(entity.property.HP, true);
        }
    }


    private void ShowCharacterInfoPanel(AbsEntity entity) {
        // Pushes the character info panel first, then hands the entity to the panel instance held
        // by FightController.
        FightController.Instance.PanelManager.Push(new CharacterInfoPanelInfo());
        FightController.Instance.CharacterInfoPanel.SetEntity(entity);
    }

    private void UpdateSkillInfo() {
        var entityManager = FightController.Instance.EntityManager;
        var fightScheduler = FightController.Instance.FightScheduler;
        var currentEntity = entityManager[fightScheduler.CurrentEntityIndex];
        // Hides the board on enemy-camp turns and whenever no skill has been selected yet.
        if (currentEntity.campTag == EntityCampTag.敌人 || currentEntity.CurrentSelectedSkill == null) {
            skillInfo.SetActive(false);
            return;
        }
        skillInfo.SetActive(true);
        skillNameText.text = currentEntity.CurrentSelectedSkill.Name;
        skillDescriptionText.text = currentEntity.CurrentSelectedSkill.Description;
    }

    private void UpdateSkillsButtonInfo() {
        var entityManager = FightController.Instance.EntityManager;
        var fightScheduler = FightController.Instance.FightScheduler;
        var currentEntity = entityManager[fightScheduler.CurrentEntityIndex];
        // On enemy turns the buttons keep whatever the last friendly turn left on them.
        if (currentEntity.campTag == EntityCampTag.敌人) {
            return;
        }
        // A nonzero cooldown disables the button. The normal skill's image is made transparent
        // instead of tinted, while the first and second skills below turn gray when cooling down
        // and white when ready.
        if (currentEntity.NormalSkill.CD != 0) {
            innerSimpleSkillButton.enabled = false;
            var image = innerSimpleSkillButton.transform.GetComponent<Image>(); ;
            var color = image.color;
            color.a = 0;
            image.color = color;
        }
        else {
            innerSimpleSkillButton.enabled = true;
            var image = innerSimpleSkillButton.transform.GetComponent<Image>(); ;
            var color = image.color;
            color.a = 255;
            image.color = color;
        }
        // Shows only the piece of the skill name after the first "——" separator, so each name
        // needs one: "X——Y" displays Y.
        innerSimpleSkillButton.transform.Find("SkillNameText").GetComponent<Text>().text = currentEntity.NormalSkill.Name.Split("——")[1]; 
        innerSimpleSkillButton.transform.Find("CDText").GetComponent<Text>().text = "CD: " + currentEntity.NormalSkill.CD.ToString(); 
        if (currentEntity.FirstSkill.CD != 0) {
            innerFirstSkillButton.enabled = false;
            var image = innerFirstSkillButton.transform.GetComponent<Image>(); ;
            var color = image.color;
            color = Color.gray;
            image.color = color;
        }
        else {
            innerFirstSkillButton.enabled = true;
            var image = innerFirstSkillButton.transform.GetComponent<Image>(); 
            var color = image.color;
            color = Color.white;
            image.color = color;
        }
        innerFirstSkillButton.transform.Find("SkillNameText").GetComponent<Text>().text = currentEntity.FirstSkill.Name.Split("——")[1]; 
        innerFirstSkillButton.transform.Find("CDText").GetComponent<Text>().text = "CD: " + currentEntity.FirstSkill.CD.ToString(); 
        if (currentEntity.SecondSkill.CD != 0) {
            innerSecondSkillButton.enabled = false;
            var image = innerSecondSkillButton.transform.GetComponent<Image>(); 
            var color = image.color;
            color = Color.gray;
            image.color = color;
        }
        else {
            innerSecondSkillButton.enabled = true;
            var image = innerSecondSkillButton.transform.GetComponent<Image>(); 
            var color = image.color;
            color = Color.white;
            image.color = color;
        }
        innerSecondSkillButton.transform.Find("SkillNameText").GetComponent<Text>().text = currentEntity.SecondSkill.Name.Split("——")[1]; 
        innerSecondSkillButton.transform.Find("CDText").GetComponent<Text>().text = "CD: " + currentEntity.SecondSkill.CD.ToString(); 
    }

    private void UpdateBossInfo() {
        if (bossEntity == null) {
            return;
        }
        bossName.text = bossEntity.entityName;
        bossHealthBar.UpdateHealthBar(bossEntity.property.HP);
        bossHealthText.text = bossEntity.property.HP.ToString();
        var buffs = FightController.Instance.BuffManager.GetBuffsOf(bossEntity);
        // Counts the boss's effects by tag: three BUFF and one DEBUFF entries show as 3 and 1.
        bossBuffCountText.text = buffs.Count(b => b.tag == BuffTag.BUFF).ToString();
        bossDebuffCountText.text = buffs.Count(b => b.tag == BuffTag.DEBUFF).ToString();
    }

    private void UpdateStepList() {
        // The turn-order strip is shown only during the Fight stage.
        if (FightController.Instance.Stage != FightStage.Fight) {
            stepList.SetActive(false);
            return;
        }
        stepList.SetActive(true);
        var fightScheduler = FightController.Instance.FightScheduler;
        var entityManager = FightController.Instance.EntityManager;
        // Skips the refresh when the scheduler index is past the entity count.
        if (fightScheduler.CurrentEntityIndex > entityManager.Count) {
            return;
        }
        // Builds the order of living entities starting at the current one and wrapping around:
        // with four living entities and index 2, the order is 2, 3, 0, 1.
        var entityList = new List<AbsEntity>();
        for (var i = fightScheduler.CurrentEntityIndex; i < entityManager.Count; i++) {
            if (entityManager[i].IsAlive) {
                entityList.Add(entityManager[i]);
            }
        }

        for (var i = 0; i < fightScheduler.CurrentEntityIndex; i++) {
            if (entityManager[i].IsAlive) {
                entityList.Add(entityManager[i]);
            }
        }

        if (entityList.Count > stepListContent.childCount) {
            // Counts up from the children there are, so the whole gap is filled in this frame.
            for (var i = stepListContent.childCount; i < entityList.Count; i++) {
                Instantiate(stepListAvatarPrefab, stepListContent);
            }
        } else {
            // Destroy takes effect at the end of the frame, so childCount stays high this frame
            // and the equality check below fails; the avatars refresh on the next frame, once the
            // surplus is gone.
            for (var i = entityList.Count; i < stepListContent.childCount; i++) {
                Destroy(stepListContent.GetChild(i).gameObject);
            }
        }

        if (entityList.Count == stepListContent.childCount) {
            for (var i = 0; i < entityList.Count; i++) {
                var entity = entityList[i];
                var image = stepListContent.GetChild(i).GetChild(0).GetComponent<Image>();
                image.sprite = entity.UIInfo.avatar;
                var color = image.color;
                // The entity whose turn it is stays fully opaque; the ones waiting are drawn at
                // half alpha.
                color.a = i == 0 ? 1f : 0.5f;
                image.color = color;
                var button = stepListContent.GetChild(i).GetComponent<Button>();
                // Listeners are cleared first because this runs every frame; without it, one more
                // listener would pile up on each button per frame.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => {
                    ShowCharacterInfoPanel(entity);
                });
            }
        }
    }
}
