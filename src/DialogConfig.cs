using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One talk with an NPC. Story steps tell dialogs apart by the asset itself, so each step's dialog
/// is its own asset.
/// </summary>
[CreateAssetMenu(fileName = "DialogConfig", menuName = "Game Config/New DialogConfig")]
public class DialogConfig : ScriptableObject
{
    // 对话内容，按顺序一句一行
    [TextArea] public List<string> contents;
    // 最后一句之后的选项，选中第 i 项接着播放 nextDialogs[i]；没有选项时点击即结束对话
    public List<string> options;
    public List<DialogConfig> nextDialogs;
}
