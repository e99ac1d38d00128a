using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short message that shows for showTime seconds and then hides itself. A new message replaces
/// the one shown and starts the time again.
/// </summary>
public class MessageTip : MonoBehaviour
{
    [SerializeField] private Text tipText;
    [SerializeField] private float showTime = 2f;

    private float timer;

    public void ShowTip(string tip)
    {
        tipText.text = tip;
        timer = showTime;
        gameObject.SetActive(true);
    }

    private void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
