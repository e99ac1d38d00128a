// Stand-in for the Outline component of the Quick Outline package: its enabled flag says whether the object is highlighted; nothing is drawn.
using UnityEngine;

public class Outline : MonoBehaviour
{
}
