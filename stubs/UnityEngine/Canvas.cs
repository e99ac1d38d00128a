// Stand-in for UnityEngine.Canvas: marks the root of a UI tree; nothing is laid out or drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
