// Stands in for TextMeshPro's text components (TMPro: TMP_Text, TextMeshProUGUI). A plain stand-in that only holds
// the text; not the library's code.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}
