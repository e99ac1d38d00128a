// Stand-in for UnityEngine.UI.Text: a UI label holding its string (rich text tags are kept as written).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
    }
}
