/*
 * Runs a skill's act. It steps the skill's OnAct enumerator and turns each elementary action it
 * yields into an effect on the fight through the PositionManager, AttackHealManager, BuffManager
 * and HUD panel of FightController. Actions that take time produce an inner enumerator, which is
 * stepped to its end before the next action is read. Attack actions are wrapped before and after
 * by the acting unit's special effects and reported to the caller through onAttack. Cancels, extra
 * data and marks go to the other callbacks.
 */
using System;
using System.Collections;
using UnityEngine;

public static class EntityHelper
{
    /// <summary>
    /// Every callback is optional, and a null one makes its action a no-op. On Cancel, onCancel
    /// fires and the act stops at once, so the skill's enumerator is never resumed.
    /// </summary>
    public static IEnumerator SkillAct(AbsSkill skill, Action onCancel = null, Action<AttackRecord> onAttack = null, Action<object> onExtra = null, Action<AbsEntity> onMark = null)
    {
        var pm = FightController.Instance.PositionManager;
        var am = FightController.Instance.AttackHealManager;
        var bm = FightController.Instance.BuffManager;
        var hud = FightController.Instance.HUDPanel;
        var enumerator = skill.OnAct();

        while (enumerator.MoveNext())
        {
            var action = enumerator.Current;
            IEnumerator innerEnumerator = null;
            // The type of Data depends on Type: HexCoordinates for moves and turns, AttackRecord,
            // BuffRecord, float seconds for Wait, and AbsEntity for Mark. A mismatched Data throws
            // InvalidCastException.
            switch (action.Type)
            {
                case ElementaryActionType.None:
                    break;
                case ElementaryActionType.Cancel:
                    onCancel?.Invoke();
                    yield break;
                case ElementaryActionType.Move:
                    var moveDest = (HexCoordinates)action.Data; // Position of GameObject!!
                    innerEnumerator = pm.ApplyMove(skill.SelfEntity, moveDest);
                    break;
                case ElementaryActionType.Attack:
                    var atk = (AttackRecord)action.Data;
                    innerEnumerator = am.Attack(atk);
                    break;
                case ElementaryActionType.Buff:
                    var buff = (BuffRecord)action.Data;
                    bm.Attach(buff);
                    break;
                case ElementaryActionType.Wait:
                    var time = (float)action.Data;
                    innerEnumerator = new WaitForSecondsRealtime(time);
                    break;
                case ElementaryActionType.ForceMove:
                    var forceMoveDest = (HexCoordinates)action.Data; // Position of GameObject!!
                    PositionManager.ForceApplyMove(skill.SelfEntity, forceMoveDest);
                    innerEnumerator = new WaitForSecondsRealtime(0.5f);
                    break;
                case ElementaryActionType.Extra:
                    onExtra?.Invoke(action.Data);
                    break;
                case ElementaryActionType.Mark:
                    onMark?.Invoke((AbsEntity)action.Data);
                    break;
                case ElementaryActionType.Released:
                    hud.Notice(skill.SelfEntity.entityName + " 使用了 " + skill.Name);
                    break;
                case ElementaryActionType.TurnTo:
                    innerEnumerator = pm.ApplyTurnTo(skill.SelfEntity, (HexCoordinates)action.Data);
                    break;
                case ElementaryActionType.ForceTurnTo:
                    pm.ForceApplyTurnTo(skill.SelfEntity, (HexCoordinates)action.Data);
                    // Unlike the other waits, this one is yielded straight to the coroutine runner
                    // as WaitForSeconds. It therefore runs on scaled game time, while Wait and
                    // ForceMove use real time.
                    yield return new WaitForSeconds(0.5f);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // OnBeforeAttack hooks run after the attack enumerator is created but before it is
            // stepped. They run one effect at a time, in list order, each to its end.
            if (action.Type == ElementaryActionType.Attack)
            {
                foreach (var special in skill.SelfEntity.SpecialEffects)
                {
                    var SEEnumerator = special.OnBeforeAttack((AttackRecord)action.Data, skill);
                    while (SEEnumerator.MoveNext()) yield return null;
                }
            }
            
            while (innerEnumerator != null && innerEnumerator.MoveNext()) yield return null;

            if (action.Type == ElementaryActionType.Attack)
            {
                onAttack?.Invoke((AttackRecord)action.Data);

                foreach (var special in skill.SelfEntity.SpecialEffects)
                {
                    var SEEnumerator = special.OnAfterAttack((AttackRecord)action.Data, skill);
                    while (SEEnumerator.MoveNext()) yield return null;
                }
            }
            
            // Leaves at least one frame between consecutive actions, even after a None action.
            yield return null;   // a small delay
            innerEnumerator = null;
        }
        
    }
}
