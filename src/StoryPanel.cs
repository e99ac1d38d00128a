/*
 * Steps through a list of story items on pointer clicks. Each step shows the item's optional image
 * at its native size and appends its text, wrapped in a color tag, to the scrolling log. Init must
 * be called to reset the panel and show the first item. After the last item, a click reveals the
 * stop button, whose listener sets Stopped for outside code to read.
 */
using System;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StoryPanel : MonoBehaviour, IPointerDownHandler {
    [Header("Objects")]
    [SerializeField] private Image leftImage;
    [SerializeField] private ScrollRect rightScrollRect;
    [SerializeField] private Text rightText;
    [SerializeField] private Button stopButton;

    [Header("Story Items")]
    [SerializeField] private List<StoryItem> storyItems;
    
    private int currentIndex = -1;
    public bool Stopped { get; private set; }

    /// <summary>
    /// Each call starts the story anew: the text of an earlier run is cleared and its stop listener
    /// replaced.
    /// </summary>
    public void Init() {
        currentIndex = -1;
        rightText.text = "";
        stopButton.gameObject.SetActive(false);
        Stopped = false;
        stopButton.onClick.RemoveAllListeners();
        stopButton.onClick.AddListener(() => {
            Stopped = true;
        });
        MoveToNext();
    }

    private void MoveToNext() {
        // The index starts at -1 after Init, so the first call shows item 0; the list needs at
        // least one item.
        currentIndex++;
        var storyItem = storyItems[currentIndex];
        leftImage.gameObject.SetActive(storyItem.image != null);
        leftImage.sprite = storyItem.image;
        if (storyItem.image != null) {
            var h = storyItem.image.rect.height;
            var w = storyItem.image.rect.width;
            leftImage.rectTransform.sizeDelta = new Vector2(w, h);
        }

        var color = storyItem.addedTextColor.ToHexString();
        color = color[..^2]; // 因为 XColor 扩展方法有透明度部分，原生 Color 默认不带透明度部分
        storyItem.addedText = storyItem.addedText.Replace(" ", "");
        storyItem.addedText = storyItem.addedText.Replace("\n", "");
        // Spaces and line breaks were stripped above, so each item becomes exactly one line in the
        // log.
        rightText.text += $"<color=#{color}>{storyItem.addedText}</color>\n";
        // A value of 0 scrolls to the bottom so the newest line is visible.
        rightScrollRect.verticalNormalizedPosition = 0f;
    }

    public void OnPointerDown(PointerEventData eventData) {
        if (currentIndex < storyItems.Count - 1) {
            MoveToNext();
        }
        else {
            stopButton.gameObject.SetActive(true);
        }
    }
}
