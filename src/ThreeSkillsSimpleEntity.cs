/*
 * Player-controlled three-skill unit. OnStep waits for a skill button and checks that the skill is
 * ready. It then runs the act through EntityHelper.SkillAct and loops back to skill selection when
 * the act is cancelled. While the First or Second skill is still releasing, the step is skipped
 * with a notice. Cooldowns tick only after a completed act, and the used skill's refill is timed
 * so that a cooldown reduction made during its hits is kept.
 */
using System.Collections;
using UnityEngine;

public class ThreeSkillsSimpleEntity : AbsEntity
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
        if (!tempExtraProperty.CanAct) yield break;
        
        var hud = FightController.Instance.HUDPanel;
        var grid = FightController.Instance.HexGrid;
        var ic = FightController.Instance.InputCollector;

        // The notice costs one frame, and the step ends without a skill.
        if (FirstSkill.IsReleasing() || SecondSkill.IsReleasing())
        {
            hud.Notice("正在吟唱中，本次无法行动");
            yield return null;
            yield break;
        }
        
        AbsSkill selectedSkill;
        bool refilled;
        while (true)
        {
            // Clears grid highlights and choices left by a cancelled try before each new
            // selection.
            grid.ClearTouchedColor();
            grid.ClearAlternatives();
            
            hud.ChangeState(FightHUDPanel.HUDPanelState.SkillSelect);
            selectedSkill = null;
            CurrentSelectedSkill = null;
            // A null from the input collector means no click yet, so that frame yields and polls
            // again. A click on a button other than the three skill buttons is ignored.
            var inputEnumerator = ic.WaitForButtonClick();
            while (inputEnumerator.MoveNext())
            {
                var input = inputEnumerator.Current;
                if (input == null)
                {
                    yield return null;
                    continue;
                }

                if (input.ID == hud.SimpleSkillButton)
                {
                    selectedSkill = NormalSkill;
                    break;
                }
                if (input.ID == hud.FirstSkillButton)
                {
                    selectedSkill = FirstSkill;
                    break;
                }
                if (input.ID == hud.SecondSkillButton)
                {
                    selectedSkill = SecondSkill;
                    break;
                }

                yield return null;
            }
            
            // The input enumerator ended without a skill button, so the step ends with no act and
            // no cooldown tick.
            if (selectedSkill == null) yield break;
            // A skill that is not ready shows a notice, waits one frame and returns to selection
            // without ending the step.
            if (!selectedSkill.IsAvailable())
            {
                hud.Notice("技能未准备好");
                yield return null;
                continue;
            }
            
            hud.ChangeState(FightHUDPanel.HUDPanelState.TargetSelect);
            CurrentSelectedSkill = selectedSkill;
            var cancelled = false;
            // Reset on every try, so hits from a cancelled act do not count toward the final
            // refill decision.
            refilled = false;
            var enumerator = EntityHelper.SkillAct(selectedSkill, () =>
            {
                cancelled = true;
                Debug.Log("取消技能");
            }, atk =>
            {
                // Refilled at its first hit, before the effects after that hit, so a cooldown
                // reduction they make is not lost at 0.
                if (!refilled) selectedSkill.RefillCD();
                refilled = true;
            });
            
            while (enumerator.MoveNext()) yield return null;

            if(!cancelled)
                break;
        }
        
        // These lines run only after a skill completes without being cancelled; that skill's
        // cooldown is refilled after the tick, one turn less if an effect lowered it during the act.
        var reduced = refilled && selectedSkill.CD < selectedSkill.MaxCD;
        // reduced is read before this tick, because the tick would itself push CD below MaxCD. A
        // skill that landed no hit never sets refilled, so it gets only the plain refill.
        NormalSkill.DecreaseCD();
        FirstSkill.DecreaseCD();
        SecondSkill.DecreaseCD();
        selectedSkill.RefillCD();
        if (reduced) selectedSkill.DecreaseCD();
        CurrentSelectedSkill = null;
    }
}
