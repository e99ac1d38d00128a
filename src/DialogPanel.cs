using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 对话面板：shows a dialog one line a click; the last line may offer options, each leading to
/// another dialog. When a dialog ends, dialogConfigEndEvent is raised with it.
/// </summary>
public class DialogPanel : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private Text speakerText;
    [SerializeField] private Text contentText;
    [SerializeField] private List<Button> optionButtons;

    private DialogConfig dialog;
    private int lineIndex;

    public bool IsShowing => gameObject.activeSelf;

    private void Awake()
    {
        for (int i = 0; i < optionButtons.Count; i++)
        {
            int index = i;
            optionButtons[i].onClick.AddListener(() => EndDialog(dialog.nextDialogs[index]));
        }
    }

    /// <summary>
    /// Opens the dialog at its first line and stops the player's control until it ends.
    /// </summary>
    public void ShowDialog(string speaker, DialogConfig dialog)
    {
        this.dialog = dialog;
        lineIndex = 0;
        speakerText.text = speaker;
        gameObject.SetActive(true);
        PlayerInputManager.Instance.CloseAllInput(true);
        ShowLine();
    }

    private void ShowLine()
    {
        contentText.text = dialog.contents[lineIndex];
        // 选项只随最后一句出现
        bool lastLine = lineIndex == dialog.contents.Count - 1;
        for (int i = 0; i < optionButtons.Count; i++)
        {
            bool shown = lastLine && dialog.options != null && i < dialog.options.Count;
            optionButtons[i].gameObject.SetActive(shown);
            if (shown)
            {
                optionButtons[i].GetComponentInChildren<Text>().text = dialog.options[i];
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (lineIndex < dialog.contents.Count - 1)
        {
            lineIndex++;
            ShowLine();
        }
        else if (dialog.options == null || dialog.options.Count == 0)
        {
            EndDialog(null);
        }
    }

    /// <summary>
    /// Closes the panel before the end is raised, so a listener may open the next dialog at once.
    /// </summary>
    private void EndDialog(DialogConfig next)
    {
        DialogConfig ended = dialog;
        gameObject.SetActive(false);
        PlayerInputManager.Instance.OpenAllInput();
        GameEventManager.Instance.dialogConfigEndEvent.Invoke(ended);
        if (next != null)
        {
            ShowDialog(speakerText.text, next);
        }
    }
}
