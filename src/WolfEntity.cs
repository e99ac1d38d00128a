/*
 * Runs a wolf enemy's turns. Init sets its ID, skills and life. Each round resets the chosen skill
 * to the normal attack and applies its buffs before the first skill's pre-round step. Each step
 * uses the normal attack unless the entity cannot act.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using static EntityLoader;
using static FightController;
using static SkillLoader;
using static PropLoader;

/// <summary>
/// 灰狼，小怪，拥有普通攻击1个和1个主动技能
/// </summary>
public class WolfEntity : AbsEntity
{
    public override void Init(ulong id)
    {
        ID = id;
        NormalSkill.Init(this);
        FirstSkill.Init(this);
        IsAlive = true;
        Radius = 0;
        // Instance here is FightController.Instance through the static import. The HUD panel must
        // already be open, since HUDPanel is null otherwise.
        Instance.HUDPanel.AddAboveHeadUI(this);
    }

    public override IEnumerator OnPreRound()
    {
        var hudPanel = Instance.HUDPanel;
        BuffManager buffManager = Instance.BuffManager;
        CurrentSelectedSkill = NormalSkill;
        IEnumerator buffEnumerator = buffManager.ApplyBuffsOf(this);
        while (buffEnumerator.MoveNext())
        {
            yield return null;
        }
        IEnumerator enumerator = FirstSkill.OnPreRound();
        while (enumerator.MoveNext())
        {
            yield return null;
        }
    }

    public override IEnumerator OnPreTurn()
    {
        yield break;
    }

    public override IEnumerator OnStep()
    {
        if (!tempExtraProperty.CanAct)
        {
            yield break;
        }
        IEnumerator enumerator = EntityHelper.SkillAct(NormalSkill, () => { });
        while (enumerator.MoveNext())
        {
            yield return null;
        }
    }
}
