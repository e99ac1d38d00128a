/*
 * Holds per-cell state that HexGrid reads every frame to choose the cell's colour, plus a set of
 * skills attached to the cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class HexCell : MonoBehaviour
{
    public HexCoordinates coordinates; ///网格坐标
    public Color color;        ///单元格颜色
    public bool isTouched;     ///已触碰
    public bool isAlternative; ///是替代色
    public bool isCurrentEntityCell; ///是当前行动角色所在单元格
    public bool hasAddonColor; ///有附加色
    public Color addonColor;   ///附加色，HexGrid绘制时盖过其他颜色
    public HashSet<AbsSkill> SkillAdditionState = new();

    public void SetAddonColor(Color color)
    {
        addonColor = color;
        hasAddonColor = true;
    }

    /// <summary>
    /// addonColor keeps its old value. Only clearing the flag stops DrawCells from applying it.
    /// </summary>
    public void ResetAddonColor()
    {
        hasAddonColor = false;
    }
}
