/*
 * A timed notice: time holds the milliseconds left and is counted down each frame, clamped at 0
 * because it is unsigned. Content is copied into the text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Notice : MonoBehaviour {
    public string Content;
    public ulong time = 1000;
    private Text text;

    private void Start() {
        text = GetComponentInChildren<Text>();
    }

    private void Update() {
        var deltaTime = (ulong)(Time.deltaTime * 1000);
        if (time <= deltaTime) {
            time = 0;
        }
        else {
            time -= deltaTime;
        }
        text.text = Content;
    }
}
