/*
 * Three-skill unit that chooses its action on its own: the First skill when available, else the
 * Second, else the Normal one. Pre-round applies its buffs, then runs the First and Second skills'
 * pre-round work. Pre-turn runs the pre-turn work of all three skills in order.
 */
using System.Collections;
using UnityEngine;

public class NecromancerEntity : AbsEntity
{
    public override void Init(ulong id)
    {
        ID = id;
        NormalSkill.Init(this);
        FirstSkill.Init(this);
        SecondSkill.Init(this);
        IsAlive = true;
        Radius = 0;
        FightController.Instance.HUDPanel.AddAboveHeadUI(this);
    }


    public override IEnumerator OnPreRound()
    {
        var bm = FightController.Instance.BuffManager;
        var buffEnumerator = bm.ApplyBuffsOf(this);
        while (buffEnumerator.MoveNext())
            yield return null;

        var skill1Enumerator = FirstSkill.OnPreRound();
        var skill2Enumerator = SecondSkill.OnPreRound();
        
        while (skill1Enumerator.MoveNext()) yield return null;
        while (skill2Enumerator.MoveNext()) yield return null;
    }

    public override IEnumerator OnPreTurn()
    {
        var normalEnumerator = NormalSkill.OnPreTurn();
        var firstEnumerator = FirstSkill.OnPreTurn();
        var secondEnumerator = SecondSkill.OnPreTurn();

        while (normalEnumerator.MoveNext())
            yield return null;
        while (firstEnumerator.MoveNext())
            yield return null;
        while (secondEnumerator.MoveNext())
            yield return null;
    }



    public override IEnumerator OnStep()
    {
        // A unit that cannot act skips its whole step, so none of its cooldowns tick that turn.
        if (!tempExtraProperty.CanAct) yield break;

        CurrentSelectedSkill = NormalSkill;
        if (FirstSkill.IsAvailable())
        {
            CurrentSelectedSkill = FirstSkill;
            Debug.Log("选择了技能 1");
        }
        else if (SecondSkill.IsAvailable())
            CurrentSelectedSkill = SecondSkill;

        var enumerator = EntityHelper.SkillAct(CurrentSelectedSkill);
        
        while (enumerator.MoveNext()) yield return null;
        
        // Ticks the three slots by name, then refills the chosen skill, which cancels that skill's
        // tick for this step.
        NormalSkill.DecreaseCD();
        FirstSkill.DecreaseCD();
        SecondSkill.DecreaseCD();
        CurrentSelectedSkill.RefillCD();
        CurrentSelectedSkill = null;
    }
}
