// Stand-in for TextMesh Pro (TMPro): text components that keep their text, colour and font values; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : Object
    {
        public Material material = new Material();
    }

    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16 }

    public enum TextAlignmentOptions { TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516, BottomLeft = 1025, Bottom = 1026, BottomRight = 1028 }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = "";
        public TMP_FontAsset font;
        public float fontSize = 36;
        public FontStyles fontStyle;
        public TextAlignmentOptions alignment;
        public bool richText = true;
        public bool enableAutoSizing;
        public bool enableWordWrapping = true;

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

        public Material fontMaterial
        {
            get { return fontSharedMaterial; }
            set { fontSharedMaterial = value; }
        }

        public void SetText(string value) { text = value; }
        public void ForceMeshUpdate() { }
        public float preferredWidth { get { return m_text.Length * fontSize * 0.5f; } }
        public float preferredHeight { get { return fontSize * 1.2f; } }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
