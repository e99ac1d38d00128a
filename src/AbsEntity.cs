/*
 * Base for every battle unit. It holds the unit's identity, camp and role tags, stat sets, hex
 * position and up to five skill slots, and it runs the shared reaction to being hit. Subclasses
 * supply Init and the three coroutine hooks OnPreRound, OnPreTurn and OnStep, which step their
 * skills' enumerators. OnAttacked gets damage from AttackCalculator, lets the attached special
 * effects cancel it, and takes it from HP. When HP reaches 0, it plays a death animation, waits
 * and moves the unit off the board. The skill fields are not serialized, so they must be assigned
 * in code before a subclass's Init, which calls Init on them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[RequireComponent(typeof(Outline), typeof(EntityUIInfo))]
public abstract class AbsEntity : MonoBehaviour
{
    public ulong ID;

    public float height;
    [FormerlySerializedAs("name")]
    public string entityName;
    /* Tag and basic property */
    public EntityCampTag campTag;
    public EntityRoleTag roleTag;
    public EntityProperty property;
    [NonSerialized]
    public EntityProperty tempProperty;
    public HexCoordinates position;
    [NonSerialized]
    public ExtraEntityProperty tempExtraProperty = new ExtraEntityProperty();
    public Animator Animator { get; private set; }
    public EntityUIInfo UIInfo { get; protected set; }
    /// <summary>
    /// Filled by AttachSpecialEffect. OnAttacked and EntityHelper.SkillAct walk it in attach order.
    /// </summary>
    public List<AbsSpecialEffect> SpecialEffects { get; private set; } = new();

    
    
    public bool IsAlive { get; protected set; }
    /// <summary>
    /// 忽略掩体和障碍物的 Range。
    /// </summary>
    public uint Radius { get; protected set; }

    /// <summary>
    /// 实体的 Range，覆盖的是所有当前可通过的范围。
    /// 常用于射击技能。
    /// </summary>
    public AbsRange Range => new CenterRadiusRange(position, Radius);

    /// <summary>
    /// Yields only the filled slots, in the fixed order Normal, First, Second, Third, Fourth. A
    /// unit with three skills set yields three, and the loops over Skills in subclasses touch only
    /// those.
    /// </summary>
    public IEnumerable<AbsSkill> Skills { get {
        if (NormalSkill != null) yield return NormalSkill;
        if (FirstSkill != null) yield return FirstSkill;
        if (SecondSkill != null) yield return SecondSkill;
        if (ThirdSkill != null) yield return ThirdSkill;
        if (FourthSkill != null) yield return FourthSkill;
    } }
    [NonSerialized]
    public AbsSkill NormalSkill;
    [NonSerialized]
    public AbsSkill FirstSkill;
    [NonSerialized]
    public AbsSkill SecondSkill;
    [NonSerialized]
    public AbsSkill ThirdSkill;
    [NonSerialized]
    public AbsSkill FourthSkill;

    public AbsSkill CurrentSelectedSkill { get; protected set; }
    /// <summary>
    /// Init runs before the add, so the effect is bound to this unit before any hook reaches it.
    /// Adding the same effect twice puts it in the list twice, and its hooks then run twice.
    /// </summary>
    public void AttachSpecialEffect(AbsSpecialEffect effect)
    {
        effect.Init(this);
        SpecialEffects.Add(effect);
    }

    public void AttachSpecialEffects(IEnumerable<AbsSpecialEffect> effects)
    {
        foreach (var effect in effects)
        {
            AttachSpecialEffect(effect);
        }
    }
    public abstract void Init(ulong id);

    public virtual void PreInit()
    {
        
    }



    /// <summary>
    /// Does nothing for a unit that is already dead, so a further hit on a fallen unit neither
    /// changes HP nor replays the death sequence.
    /// </summary>
    public virtual IEnumerator OnAttacked(AbsEntity source, Attack atk)
    {
        if (IsAlive)
        {
            Debug.Log("播放死亡动画完成");

            var hud = FightController.Instance.HUDPanel; 
            var positionManager = FightController.Instance.PositionManager;

            var damage = AttackCalculator.Calculate(atk, source, this);



 
            if(damage<0)
            {
                hud.ShowDamageText(this, "MISS");
                Debug.Log("最终造成伤害：MISS");

            }
            else
            {
                // Every special effect's hook is run to the end, even after one reports
                // DamageMiss or ExemptDamage, so all effects see the hit; any single one of them
                // spares the target the hit.
                bool miss = false;
                foreach (var special in SpecialEffects)
                {
                    if (special == null) continue;
                    var handle = special.OnBeforeApplyDamage(damage);
                    while (handle.MoveNext())
                    {
                        if (handle.Current == BeforeApplyDamageSpecialEffectType.DamageMiss || handle.Current == BeforeApplyDamageSpecialEffectType.ExemptDamage)
                        {
                            miss = true;
                        }
                    }
                }
                if (miss)
                {
                    hud.ShowDamageText(this, "MISS");
                    Debug.Log("最终造成伤害：MISS");
                }
                else
                {
                    // Clamps instead of letting the unsigned HP wrap around. Damage 30 on HP 20
                    // leaves 0, and damage 5 on HP 20 leaves 15.
                    if ((ulong)damage > property.HP)
                        property.HP = 0;
                    else
                        property.HP -= (ulong)damage;
                    hud.ShowDamageText(this, (ulong)damage);
                    Debug.Log("最终造成伤害：" + ((ulong)damage).ToString());
                }





                
            }

            // Checked after both the MISS and the damage branch, so a MISS leaves the unit alive
            // unless its HP was already 0.
            if (property.HP == 0)
            {
                IsAlive = false;
                // The death animation parameter differs by unit: the unit named "巨龙" uses "Dead",
                // other enemies use "Died", and player units or units without an Animator get no
                // death animation.
                if(this.Animator != null && this.entityName =="巨龙")
                {
                    this.Animator.SetBool("Dead", true);
                    Debug.Log("播放死亡动画");
                }
                else if (this.Animator != null && this.campTag == EntityCampTag.敌人)
                {
                    this.Animator.SetBool("Died", true);
                    Debug.Log("播放死亡动画");
                }


               // Steps the real-time wait by hand, yielding one frame at a time. The coroutine
               // pauses for 3.5 unscaled seconds, whatever the time scale, before the unit is
               // moved off the board.
               var wait = new WaitForSecondsRealtime(3.5f);
               while (wait.MoveNext()) yield return null;


                PositionManager.ForceMoveToInvisible(this);
            }
        }
    }

    /// <summary>
    /// The float is truncated toward zero before it is added, so a heal of 2.7 adds 2. No MAX_HP
    /// limit is applied here.
    /// </summary>
    public virtual IEnumerator OnHealed(AbsEntity source, float heal)
    {
        property.HP += (ulong)heal;
        yield break;
    }

    /// <summary>
    /// UIInfo is fetched in Awake, which runs before Start, so other code can read it during its
    /// own Start.
    /// </summary>
    void Awake()
    {
        UIInfo = GetComponent<EntityUIInfo>();
    }

    public void Start()
    {
        // The Animator is optional; OnAttacked plays no death animation without it.
        this.Animator = GetComponent<Animator>();
        if(this.Animator!=null)
        {
            // Resets the animator's move-speed multiplier to the normal rate of 1.
            Animator.SetFloat("MoveSpeedMultiplier", 1f);
        }
    }

    public override string ToString()
    {
        return
            $"Entity{{" +
            $"{nameof(ID)}={ID}" +
            $", {nameof(entityName)}='{entityName}'" +
            $", {nameof(campTag)}={campTag}" +
            $", {nameof(roleTag)}={roleTag}" +
            $", {nameof(property)}={tempProperty}" +
            $", extraProperty={tempExtraProperty}" +
            "}";
    }

    /// <summary>
    /// In every subclass shown, these hooks step inner enumerators and yield null each frame until
    /// those finish.
    /// </summary>
    public abstract IEnumerator OnPreTurn();

    public abstract IEnumerator OnPreRound();

    public abstract IEnumerator OnStep();
}
