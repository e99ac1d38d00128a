// Stand-in for UnityEngine.Sprite: a blank image asset, known by its name; rect is its size in pixels.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect;
    }
}
