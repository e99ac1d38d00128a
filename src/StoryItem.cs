using System;
using UnityEngine;

/// <summary>
/// One step of the story panel: an optional picture and a line of text in its colour.
/// </summary>
[Serializable]
public class StoryItem
{
    public Sprite image;
    public Color addedTextColor;
    [TextArea] public string addedText;
}
