/*
 * A single-use guard skill for its owner. Each OnPreRound raises the owner's temporary PRES by
 * 10%, and AmendAttackDamage lifts damage to at least 70% of the source's ATK. Confirming the
 * active part sets endTurn. Hits taken up to that turn go through AmendAttackedDamage, which cuts
 * them to 30% and stores the other 70% with its source. The following OnPreRound sends that stored
 * amount back as a physical attack. RefillCD flips used, which IsAvailable checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Block : AbsSkill
{
    private bool used = false;
    /// <summary>
    /// Last turn of the reflect window; -1 until the active part is confirmed.
    /// </summary>
    private int endTurn = -1;
    private float backDamage = 0;
    private bool needToBackDamage = false;
    private AbsEntity backDamageTarget;

    public override void Init(AbsEntity entity)
    {
        SelfEntity = entity;

        Name = "技能书——格挡";
        Description = "被动：使角色防御+10%，攻击至少造成攻击者70%的伤害；主动：发动菲利斯家的秘术，接下来一回合将敌方70%的伤害以物理伤害的形式反击给攻击者，仅承受原来伤害的30%。（仅能使用一次，入场有一回合CD）";
        ID = SkillLoader.GetSkillID(this);
        MaxCD = 1;         // 初始CD
        CD = 1;

        used = false;
        endTurn = -1;
        backDamage = 0;

        needToBackDamage = false;
    }

    public override bool IsAvailable()
    {
        return base.IsAvailable() && !used;
    }

    public override void RefillCD()
    {
        base.RefillCD();
        // Refilling the cooldown also marks the skill spent, so IsAvailable stays false until Init
        // resets used.
        used = true;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        var fc = FightController.Instance;
        var entityManager = fc.EntityManager;
        var effectManager = fc.EffectManager;
        var hud = fc.HUDPanel;

        IEnumerator<ExtendedElementaryAction> Prepare()
        {
            hud.ChangeState(FightHUDPanel.HUDPanelState.TargetConfirm);
            yield break;
        }

        IEnumerator<ExtendedElementaryAction> ActionOnConfirm()
        {
            yield return ExtendedElementaryAction.Released;
            // The window covers the confirming turn and the next one: confirmed on turn 4, hits in
            // turns 4 and 5 are reduced.
            endTurn = fc.FightScheduler.CurrentTurn + 1;
            yield return ExtendedElementaryAction.BreakAction;
        }

        return SkillHelper.ScaffoldedActForNotSelectTarget(
            Prepare,
            ActionOnConfirm,
            SkillHelper.SimpleOnCancel);
    }

    public override IEnumerator OnPreRound()
    {
        // Applied on every pre-round call; the ulong cast drops the fraction, so a PRES of 95
        // becomes 104.
        SelfEntity.tempProperty.PRES = (ulong)(SelfEntity.tempProperty.PRES * 1.1f);
        
        if(needToBackDamage && backDamageTarget != null)
        {
            AttackRecord attackRecord = new AttackRecord
            {
                Source = SelfEntity,
                Target = backDamageTarget,
                Attack = new Attack
                {
                    Count = 1,
                    Damage = this.backDamage,
                    Type = AttackType.PHYSICAL,
                },
            };

            // Cleared before the attack runs, so the reflect is not sent again if this round runs a
            // second time.
            needToBackDamage = false;

            var enumerator = FightController.Instance.AttackHealManager.Attack(attackRecord);
            while (enumerator.MoveNext()) yield return null;
        }
    }

    // 修正攻击伤害（增加）
    public override float AmendAttackDamage(AbsEntity source, AbsEntity target, float damage)
    {
        // Raises low hits to a floor: with ATK 200 a 100-damage hit becomes 140, while a
        // 300-damage hit is unchanged.
        return Mathf.Max(damage, source.tempProperty.ATK * 0.7f);
    }

    // 修正被攻击伤害（减少）
    public override float AmendAttackedDamage(AbsEntity source, AbsEntity target, float damage)
    {
        var fc = FightController.Instance;
        var fs = fc.FightScheduler;
        var ahm = fc.AttackHealManager;

        if (fs.CurrentTurn <= endTurn)
        {
            needToBackDamage = true;
            backDamageTarget = source;
            // Each hit in the window overwrites the stored target and amount, so only the latest
            // is sent back; 100 damage leaves 30 taken and 70 stored.
            backDamage = damage * 0.7f;
            return damage * 0.3f;
        }
        else
        {
            return damage;
        }
    }
}
