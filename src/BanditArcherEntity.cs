/*
 * Three-skill unit that chooses its action without player input. OnPreRound applies its buffs,
 * then runs the pre-round work of its First and Second skills. OnPreTurn runs the pre-turn work of
 * all three skills in order. OnStep uses the First skill when it is available and the Normal one
 * otherwise. Each hit then has a one-in-five chance to attach a PassiveSkillForBanditArcherBuff to
 * the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BanditArcherEntity : AbsEntity
{
    public override void Init(ulong id)
    {
        ID = id;
        Radius = 0;
        // Only the first three skill slots are initialised, and no code in this class reads the
        // Third or Fourth slot.
        NormalSkill.Init(this);
        FirstSkill.Init(this);
        SecondSkill.Init(this);
        IsAlive = true;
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
        if (!tempExtraProperty.CanAct) yield break;

        CurrentSelectedSkill = NormalSkill;
        if (FirstSkill.IsAvailable())
            CurrentSelectedSkill = FirstSkill;

        var bm = FightController.Instance.BuffManager;
        var scheduler = FightController.Instance.FightScheduler;

        var enumerator = EntityHelper.SkillAct(CurrentSelectedSkill, null, atk => 
        {
            // Rolled once per attack record, so a skill that lands three hits gets three separate
            // 20% chances to attach the buff.
            if (FightRandom.RandomBool(0.2f))
            {
                var buff = new BuffRecord()
                {
                    Buff = new PassiveSkillForBanditArcherBuff(scheduler.CurrentTurn),
                    Target = atk.Target
                };
                bm.Attach(buff);
            }
        });
        
        while (enumerator.MoveNext()) yield return null;
        
        // All three cooldowns tick first, then the used skill is refilled, so its own tick for
        // this step is overwritten.
        NormalSkill.DecreaseCD();
        FirstSkill.DecreaseCD();
        SecondSkill.DecreaseCD();
        CurrentSelectedSkill.RefillCD();
        CurrentSelectedSkill = null;
    }
}
