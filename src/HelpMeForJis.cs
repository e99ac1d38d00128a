/*
 * Abstract base for the Jis rally skill; isFriend picks both the name and the side that gets
 * buffed. OnAct returns SkillHelper's no-target scaffold. Its input step marks every cell as
 * selectable and switches the HUD to confirmation. Its confirm step yields Released, then one
 * HelpMeForJisFriendBuff per unit of the chosen side. Cancel uses SimpleOnCancel.
 */
using System.Collections;
using System.Collections.Generic;

public abstract class HelpMeForJis : AbsSkill
{
    private bool isFriend;

    public HelpMeForJis(bool friend)
    {
        isFriend = friend;
    }

    public override void Init(AbsEntity entity)
    {
        Name = isFriend ? "基斯——救救我" : "基斯——鼓舞";
        SelfEntity = entity;
        ID = SkillLoader.GetSkillID(this);
        Description = "使队友攻击力增加30%，持续两回合（入场时有一回合冷却）";
        MaxCD = 3;
        // CD starts at 1 against a MaxCD of 3, which gives the skill a turn of cooldown on entry.
        CD = 1;
    }

    public override IEnumerator<ElementaryAction> OnAct()
    {
        EntityManager entityManager = FightController.Instance.EntityManager;
        FightHUDPanel hud = FightController.Instance.HUDPanel;
        HexGrid hexGrid = FightController.Instance.HexGrid;
        FightScheduler scheduler = FightController.Instance.FightScheduler;
        return SkillHelper.ScaffoldedActForNotSelectTarget(
            () =>
            {
                IEnumerator<ExtendedElementaryAction> InputWaiter()
                {
                    // Any range left by an earlier skill is cleared before the all-cells range is
                    // set.
                    hexGrid.ClearAlternatives();
                    hexGrid.SetAlternativeRange(new AllRange());
                    hud.ChangeState(FightHUDPanel.HUDPanelState.TargetConfirm);
                    yield return ExtendedElementaryAction.None;
                }

                return InputWaiter();
            },
            () =>
            {
                IEnumerator<ExtendedElementaryAction> OnConfirmed()
                {
                    yield return ExtendedElementaryAction.Released;
                    // When isFriend is true the player list is used, otherwise the enemy list; the
                    // list is not filtered.
                    var enitities = isFriend ? entityManager.PlayerEntities :entityManager.EnemyEntities;
                    foreach (var entity in enitities)
                    {
                        var buffRecord = new BuffRecord()
                        {
                            Target = entity,
                            Buff = new HelpMeForJisFriendBuff(scheduler.CurrentTurn, isFriend)
                        };
                        yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.Buff(buffRecord));
                    }

                    yield return ExtendedElementaryAction.BreakAction;
                }

                return OnConfirmed();
            },
            SkillHelper.SimpleOnCancel);
    }
}
