/*
 * Drives a skill's targeting as an ElementaryAction coroutine. It runs an optional init sequence,
 * then reads inputs from the input collector and routes Cancel, Confirm and grid touches to the
 * matching callback, relaying each yielded action. BreakContinueMarker steers the loop: 1 ends
 * input handling and clears grid highlights and alternatives, 2 drops the current callback and
 * keeps waiting.
 */
using System.Collections.Generic;

public static class SkillHelper
{
    public static IEnumerator<ElementaryAction> ScaffoldedAct(
        System.Func<IEnumerator<ExtendedElementaryAction>> init,
        System.Func<IEnumerator<ExtendedElementaryAction>> onConfirm, //选择目标后，确认时被调用
        System.Func<IEnumerator<ExtendedElementaryAction>> onCancel, //选择目标后，取消时被调用
        System.Func<GridTouchInputData, IEnumerator<ExtendedElementaryAction>> onClickGridCell)
        //选择目标时，只要点击网格的方法，除了确定按钮和取消按钮都不会进入这个方法
    {
        var fightController = FightController.Instance;

        var grid = fightController.HexGrid;
        var hud = fightController.HUDPanel;
        var ic = fightController.InputCollector;

        hud.ChangeState(FightHUDPanel.HUDPanelState.TargetSelect);
        if (init != null)
        {
            var enumerator = init();
            while (enumerator.MoveNext())
            {
                yield return enumerator.Current.Action;
                // The action is yielded before the marker is checked, so a break or continue entry
                // still passes its None action through.
                if (enumerator.Current.BreakContinueMarker != 0) //1 break 2 continue 2的含义是继续选目标
                    break;
            }
        }

        {
            var inputEnumerator = ic.WaitForInput();
            while (inputEnumerator.MoveNext())
            {
                var input = inputEnumerator.Current;
                // A null input yields None and the loop polls again.
                if (input == null)
                {
                    yield return ElementaryAction.None;
                    continue;
                }

                //获取实体&检查是否是可行输入
                System.Collections.Generic.IEnumerator<ExtendedElementaryAction> enumerator = null; //此轮输入对应的动作
                // Inputs are matched as Cancel button, Confirm button, then grid touch; any other
                // input, or a missing callback, leaves enumerator null and only None is yielded.
                if (input.Type == InputDataType.ButtonClick && input.ButtonClickData.ID == hud.CancelButton)
                {
                    if (onCancel != null)
                        enumerator = onCancel();
                }
                else if (input.Type == InputDataType.ButtonClick && input.ButtonClickData.ID == hud.ConfirmButton)
                {
                    if (onConfirm != null)
                    {
                        // The HUD switches to Releasing before onConfirm starts, and only when a
                        // confirm callback exists.
                        hud.ChangeState(FightHUDPanel.HUDPanelState.Releasing);
                        enumerator = onConfirm();
                    }
                }
                else if (input.Type == InputDataType.GridTouch)
                {
                    if (onClickGridCell != null)
                        enumerator = onClickGridCell(input.GridTouchData);
                }

                if (enumerator != null)
                    while (enumerator.MoveNext())
                    {
                        yield return enumerator.Current.Action;
                        // goto is needed here because a plain break would only leave the inner
                        // while.
                        if (enumerator.Current.BreakContinueMarker == 1)
                            goto endGetInput; //跳出Input循环，正常来说放技能完毕
                        else if (enumerator.Current.BreakContinueMarker == 2)
                            break; //这个Input对应的动作已经做完，还继续选目标
                    }

                // Yielded after every input, including one whose handler stopped on marker 2.
                yield return ElementaryAction.None; //继续选择
            }
        }

        // Reached by marker 1 or when the input enumerator runs out.
        endGetInput:
        grid.ClearTouchedColor();
        grid.ClearAlternatives();
    }

    /// <summary>
    /// 如果技能不需要选择目标，则用这个方法请使用，这个方法会返回一个对应流程的动画，需要yield return
    /// </summary>
    /// <param name="init">初始化，会在函数开始运行时调用一次，用于gridTouch之前的场景，返回的动作将直接执行</param>
    /// <param name="onConfirm">选择目标后，确认时被调用</param>
    /// <param name="onCancel">选择目标后，取消时被调用</param>
    /// <returns></returns>
    public static IEnumerator<ElementaryAction> ScaffoldedActForNotSelectTarget(
        System.Func<IEnumerator<ExtendedElementaryAction>> init,
        System.Func<IEnumerator<ExtendedElementaryAction>> onConfirm,
        System.Func<IEnumerator<ExtendedElementaryAction>> onCancel
        )
    {
        // Passing null for grid clicks makes every grid touch fall through to a plain None.
        return ScaffoldedAct(init,onConfirm,onCancel,null);
    }

    public static IEnumerator<ExtendedElementaryAction> SimpleOnCancel()
    {
        // Clears the grid itself, then yields Cancel and a BreakAction; the break makes
        // ScaffoldedAct exit and clear the grid once more.
        var grid = FightController.Instance.HexGrid;
        grid.ClearTouchedColor();
        grid.ClearAlternatives();
        yield return ExtendedElementaryAction.ElementaryAction(ElementaryAction.Cancel);
        yield return ExtendedElementaryAction.BreakAction;
    }

    public static IEnumerator<ExtendedElementaryAction> EmptyIEnumeratorFunc()
    {
        yield break;
    }
}
