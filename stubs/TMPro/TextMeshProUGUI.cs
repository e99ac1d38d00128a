// Stand-in for TMPro.TextMeshProUGUI: a TextMesh Pro UI label holding its string.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
    }
}
