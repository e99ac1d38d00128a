/*
 * Keeps a floating label above one entity. SetEntity shows the entity's name and sets the health
 * bar and text to its maximum HP. Every frame after that, Update moves the label to the screen
 * point above the entity and refreshes its HP and its buff and debuff counts. Awake caches the
 * RectTransform that Update moves.
 */
using System.Collections.Generic;
using System.Linq;
using Microlight.MicroBar;
using UnityEngine;
using UnityEngine.UI;

public class AboveHeadUI : MonoBehaviour
{
    private AbsEntity Entity;
    
    [SerializeField] private MicroBar HealthBar;
    [SerializeField] private Text Name;
    [SerializeField] private Text Health;

    [SerializeField] private Text BuffCountText;
    [SerializeField] private Text DebuffCountText;
    
    private RectTransform rectTransform;

    public void SetEntity(AbsEntity entity)
    {
        Entity = entity;
        Name.text = Entity.entityName;
        HealthBar.Initialize(Entity.property.MAX_HP);
        Health.text = Entity.property.MAX_HP.ToString();
    }

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
        // The buff manager is fetched before the entity check, so FightController.Instance must
        // exist even after the entity is gone.
        BuffManager buffManager = FightController.Instance.BuffManager;
        
        // 如果角色已被删除，则不再更新UI
        if (!Entity)
        {
            return;
        }
        
        // 调整UI的位置
        Vector3 worldPosition = Entity.transform.position;
        worldPosition.y += Entity.height;
        // Adding the entity's height lifts the anchor from its pivot to the top of its head. For
        // example, an entity at y 0 with height 2 is projected from world y 2. The result is then
        // raised 10 screen units, and z is dropped because WorldToScreenPoint puts camera distance
        // there.
        Vector3 screenPosition = Camera.main.WorldToScreenPoint(worldPosition);
        screenPosition.y += 10;
        screenPosition.z = 0;
        rectTransform.position = screenPosition;

        // 调整UI的状态
        if (Entity)
        {
            HealthBar.UpdateHealthBar(Entity.property.HP, false);
            Health.text = Entity.property.HP.ToString();
            List<AbsBuff> buffs = buffManager.GetBuffsOf(Entity);
            // Buffs whose tag is neither BUFF nor DEBUFF are counted in neither text.
            BuffCountText.text = buffs.Count(b => b.tag == BuffTag.BUFF).ToString();
            DebuffCountText.text = buffs.Count(b => b.tag == BuffTag.DEBUFF).ToString();
        }
    }

}
