/*
 * Abstract base for the Jis intimidation skill. The isFriend flag picks the skill name and decides
 * whether the confirm step applies anything. OnAct forwards SkillHelper's no-target scaffold. Its
 * input step only switches the HUD to target confirmation. Its confirm step yields Released and
 * then, for the friend form only, one DontComeForJisBuff per enemy of the caster. Cancel uses
 * SimpleOnCancel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class DontComeForJis : AbsSkill
{
    /// <summary>
    /// Set once by the constructor; it picks the name in Init and gates the debuff loop in OnAct.
    /// </summary>
    private bool isFriend;

    public DontComeForJis(bool friend)
    {
        isFriend = friend;
    }

    public override void Init(AbsEntity entity)
    {
        SelfEntity = entity;
        Description = "使敌方攻击力受到的伤害增加10%，持续一回合";
        MaxCD = 2;
        CD = 0;
        ID = SkillLoader.GetSkillID(this);
        Name = isFriend ? "基斯——别过来" : "基斯——威慑";
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        EntityManager entityManager = FightController.Instance.EntityManager;
        FightHUDPanel hud = FightController.Instance.HUDPanel;
        var iterator = SkillHelper.ScaffoldedActForNotSelectTarget(
            () =>
            {
                IEnumerator<ExtendedElementaryAction> InputWaiter()
                {
                    hud.ChangeState(FightHUDPanel.HUDPanelState.TargetConfirm);
                    yield break;
                }

                return InputWaiter();
            },
            () =>
            {
                IEnumerator<ExtendedElementaryAction> OnConfirmed()
                {
                    yield return ExtendedElementaryAction.Released;
                    if (isFriend)
                    {
                        foreach (var entity in entityManager.GetEnemyEntitiesOf(SelfEntity))
                        {
                            var buffRecord = new BuffRecord()
                            {
                                Target = entity,
                                Buff = new DontComeForJisBuff(FightController.Instance.FightScheduler.CurrentTurn)
                            };
                            yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.Buff(buffRecord));
                        }
                    }

                    yield return ExtendedElementaryAction.BreakAction;
                }

                return OnConfirmed();
            },
            SkillHelper.SimpleOnCancel);
        // Every action from the scaffold is passed on unchanged, so the caller sees it as this
        // skill's own sequence.
        while (iterator.MoveNext())
        {
            yield return iterator.Current;
        }
    }
}
