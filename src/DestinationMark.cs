using UnityEngine;

/// <summary>
/// 目的地标记：a screen mark kept over a target in the world; hidden while it has no target.
/// </summary>
public class DestinationMark : MonoBehaviour
{
    private Transform target;

    public void SetTarget(Transform target)
    {
        this.target = target;
        gameObject.SetActive(true);
        UpdatePosition();
    }

    public void HideMark()
    {
        target = null;
        gameObject.SetActive(false);
    }

    private void Update()
    {
        // A mark left shown in the scene with no target yet stays where it is.
        if (target != null)
        {
            UpdatePosition();
        }
    }

    private void UpdatePosition()
    {
        // The screen point of the target, so the mark follows it as the camera moves.
        transform.position = Camera.main.WorldToScreenPoint(target.position);
    }
}
