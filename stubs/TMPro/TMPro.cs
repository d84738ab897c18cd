// Stand-in for TextMesh Pro (TMPro): text components that keep their text, colour and font values; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : Object
    {
        public Material material = new Material();
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = "";
        public TMP_FontAsset font;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public Material fontSharedMaterial
        {
            get { return font != null ? font.material : null; }
            set { if (font != null) font.material = value; }
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
