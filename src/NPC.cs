using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An NPC that talks when clicked: special dialogs queued by the story come first, one per talk;
/// with none queued it says its common dialog.
/// </summary>
public class NPC : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private string npcName;
    [SerializeField] private DialogConfig commonDialog;

    private readonly Queue<DialogConfig> specialDialogs = new Queue<DialogConfig>();

    public void AddSpecialDialog(DialogConfig dialog)
    {
        specialDialogs.Enqueue(dialog);
    }

    /// <summary>
    /// Replaces the dialog said when no special dialog is queued; the queue is left as it is.
    /// </summary>
    public void SetCommonDialog(DialogConfig dialog)
    {
        commonDialog = dialog;
    }

    /// <summary>
    /// Opens the next dialog in the dialog panel; the panel raises dialogConfigEndEvent when it
    /// ends.
    /// </summary>
    public void Interact()
    {
        DialogConfig dialog = specialDialogs.Count > 0 ? specialDialogs.Dequeue() : commonDialog;
        GameUIManager.Instance.dialogPanel.ShowDialog(npcName, dialog);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // 对话面板打开时挡住场景中的点击
        if (!GameUIManager.Instance.dialogPanel.IsShowing)
        {
            Interact();
        }
    }
}
