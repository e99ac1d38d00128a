/*
 * Holds one sprite, set in the Inspector, on a GameObject.
 */
using UnityEngine;

public class EntityUIInfo : MonoBehaviour
{
    public Sprite avatar;
}
