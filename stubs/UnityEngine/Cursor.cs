// Stand-in for UnityEngine.Cursor: holds the lock state the game asks for.
namespace UnityEngine
{
    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }
}
