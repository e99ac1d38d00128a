/*
 * Shows the fight result and records the stop click. SetEndState writes a win or loss message in
 * green or red. StopButtonClicked turns true once the stop button is pressed, and other code can
 * read it but not set it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndPanel : MonoBehaviour
{
    [SerializeField] private Text endText;
    [SerializeField] private Button stopButton;
    
    public bool StopButtonClicked { get; private set; }

    public void Start()
    {
        StopButtonClicked = false;
        stopButton.onClick.AddListener(() =>
        {
            StopButtonClicked = true;
        });
    }

    public void SetEndState(bool isWin)
    {
        endText.text = isWin?"胜利":"失败";
        if (isWin)
        {
            endText.color = Color.green;
        }
        else
        {
            endText.color = Color.red;
        }
    }

}
