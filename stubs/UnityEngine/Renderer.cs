// Stand-in for UnityEngine.Renderer: holds the material of its object; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material;
    }
}
