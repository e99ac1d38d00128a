// Stand-in for the DG.Tweening namespace (DOTween): the game imports it but calls nothing in it.
namespace DG.Tweening
{
    internal static class DOTween
    {
    }
}
