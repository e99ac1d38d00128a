using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 任务提示：the main task's name and content, and below them the side tasks one a line in the
/// order they were added.
/// </summary>
public class TaskTip : MonoBehaviour
{
    [SerializeField] private Text taskNameText;
    [SerializeField] private Text taskContentText;
    [SerializeField] private Text sideTaskText;

    private readonly List<string> sideTasks = new List<string>();

    public void UpdateTask(string taskName, string taskContent)
    {
        taskNameText.text = taskName;
        taskContentText.text = taskContent;
    }

    public void AddSideTask(string task)
    {
        sideTasks.Add(task);
        UpdateSideTaskText();
    }

    /// <summary>
    /// Removes the first entry with exactly this text; a text not in the list changes nothing.
    /// </summary>
    public void RemoveSideTask(string task)
    {
        sideTasks.Remove(task);
        UpdateSideTaskText();
    }

    private void UpdateSideTaskText()
    {
        sideTaskText.text = string.Join("\n", sideTasks);
    }
}
