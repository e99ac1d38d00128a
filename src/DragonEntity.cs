/*
 * Boss unit with all five skill slots and a mark mechanic. When a skill's act marks a unit, the
 * dragon stores that unit and shows an icon over it. Its next OnStep then uses the Fourth skill on
 * that unit. Update keeps the icon over the marked unit and clears the mark once that unit dies.
 * OnPreRound and OnPreTurn loop over Skills, running each skill's work to its end before starting
 * the next.
 */
using System.Collections;
using UnityEngine;

public class DragonEntity : AbsEntity
{
    private bool marked = false;
    private AbsEntity markedEntity;
    private GameObject markIconObj;
    
    
    /// <summary>
    /// Sets Radius before Init, so Range already uses radius 1 before Init runs.
    /// </summary>
    public override void PreInit()
    {
        Radius = 1;
    }
    public override void Init(ulong id)
    {
        ID = id;
        IsAlive = true;
        // AbsEntity.OnAttacked checks for this name to choose the "Dead" animation parameter
        // instead of "Died".
        entityName = "巨龙";
        Radius = 1;
        marked = false;
        markedEntity = null;
        markIconObj = null;
        
        NormalSkill.Init(this);
        FirstSkill.Init(this);
        SecondSkill.Init(this);
        ThirdSkill.Init(this);
        FourthSkill.Init(this);
        FightController.Instance.HUDPanel.ShowBossInfo(this);
    }


    public override IEnumerator OnPreRound()
    {
        var bm = FightController.Instance.BuffManager;
        var buffEnumerator = bm.ApplyBuffsOf(this);
        while (buffEnumerator.MoveNext())
            yield return null;

        foreach (var skill in Skills)
        {
            var skillEnumerator = skill.OnPreRound();
            while (skillEnumerator.MoveNext())
                yield return null;
        }
    }

    public override IEnumerator OnPreTurn()
    {
        foreach (var skill in Skills)
        {
            var skillEnumerator = skill.OnPreTurn();
            while (skillEnumerator.MoveNext())
                yield return null;
        }
    }

    public override IEnumerator OnStep()
    {
        if (!tempExtraProperty.CanAct) yield break;
        
        
        CurrentSelectedSkill = NormalSkill;
        // A mark forces the Fourth skill without checking IsAvailable. Otherwise the first ready
        // skill among First, Second, Third and Fourth wins, with Normal as the fallback.
        if (marked)
        {
            CurrentSelectedSkill = FourthSkill;
            FourthSkill.MarkEntity(markedEntity);
        }
        else
        {
            if (FirstSkill.IsAvailable())
                CurrentSelectedSkill = FirstSkill;
            else if (SecondSkill.IsAvailable())
                CurrentSelectedSkill = SecondSkill;
            else if (ThirdSkill.IsAvailable())
                CurrentSelectedSkill = ThirdSkill;
            else if (FourthSkill.IsAvailable())
                CurrentSelectedSkill = FourthSkill;
        }
        // Only the mark callback is passed; the cancel, attack and extra callbacks are null, so
        // those actions have no effect here.
        var skillEnumerator = EntityHelper.SkillAct(CurrentSelectedSkill, null, null, null, entity =>
        {
            marked = true;
            markedEntity = entity;
            markIconObj = FightController.Instance.HUDPanel.ShowMarkIcon(entity);
        });
        while (skillEnumerator.MoveNext()) yield return null;

        foreach (var skill in Skills)
        {
            skill.DecreaseCD();
        }
        CurrentSelectedSkill.RefillCD();
        CurrentSelectedSkill = null;
    }

    /// <summary>
    /// The mark is not cleared when the Fourth skill is used. It stays until the marked unit dies,
    /// which Update checks each frame, and the icon is destroyed on the following frame.
    /// </summary>
    private void Update()
    {
        if (!marked)
        {
            if (markIconObj)
            {
                Destroy(markIconObj);
                markIconObj = null;
            }
        }
        else if (markedEntity.IsAlive)
        {
            if (markIconObj)
            {
                markIconObj.transform.position = Camera.main.WorldToScreenPoint(markedEntity.transform.position + Vector3.up * 0.5f);
            }
        }
        if (marked && !markedEntity.IsAlive)
        {
            marked = false;
            markedEntity = null;
        }
    }
}
