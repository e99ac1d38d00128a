using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An NPC that talks: special dialogs queued by the story come first, one per talk; with none
/// queued it says its common dialog.
/// </summary>
public class NPC : MonoBehaviour
{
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
    /// Says the next dialog line by line, then raises dialogConfigEndEvent with it. The dialog ends
    /// within this call, so a listener attached before Interact catches its end.
    /// </summary>
    public void Interact()
    {
        DialogConfig dialog = specialDialogs.Count > 0 ? specialDialogs.Dequeue() : commonDialog;
        foreach (string content in dialog.contents)
        {
            Debug.Log(name + "：" + content);
        }
        GameEventManager.Instance.dialogConfigEndEvent.Invoke(dialog);
    }
}
