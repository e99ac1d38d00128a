// Stand-in for UnityEngine.AudioClip: a blank sound asset, known by its name.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
