/*
 * Three-skill unit that acts without player input. It prefers its Second skill, then the First,
 * then the Normal one. Pre-round applies its buffs, then runs the First and Second skills'
 * pre-round work. Pre-turn runs the pre-turn work of all three skills in order. After acting,
 * every filled skill slot ticks down and the used skill is refilled.
 */
using System.Collections;

public class JisEnemyEntity : AbsEntity
{
    public override void Init(ulong id)
    {
        ID = id;
        Radius = 0;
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

        var hud = FightController.Instance.HUDPanel;
        

        
        CurrentSelectedSkill = NormalSkill;
        // Both IsAvailable checks see the cooldowns as they were before this step's tick.
        if (SecondSkill.IsAvailable())
            CurrentSelectedSkill = SecondSkill;
        else if (FirstSkill.IsAvailable())
            CurrentSelectedSkill = FirstSkill;
        else
            CurrentSelectedSkill = NormalSkill;

        var enumerator = EntityHelper.SkillAct(CurrentSelectedSkill);
        
        while (enumerator.MoveNext()) yield return null;
        
        // Skills covers only filled slots, so with Third and Fourth unset this ticks exactly three
        // skills.
        foreach (var skill in Skills)
        {
            skill.DecreaseCD();
        }
        // The refill comes after the tick, so the tick does not shorten the used skill's cooldown
        // in this step.
        CurrentSelectedSkill.RefillCD();
        CurrentSelectedSkill = null;

    }
}
