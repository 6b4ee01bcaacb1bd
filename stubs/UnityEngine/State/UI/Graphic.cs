// Stand-in for UnityEngine.UI (uGUI) widgets the scripts call: Text and Image hold their values, no drawing.
namespace UnityEngine.EventSystems
{
    public partial class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}

namespace UnityEngine.UI
{
    public partial class Graphic : UnityEngine.EventSystems.UIBehaviour
    {
        private Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual Material material { get; set; }
        private bool m_RaycastTarget = true;

        public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public virtual void SetAllDirty()
        {
        }
    }

    public partial class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; }
    }

    public partial class Text : MaskableGraphic
    {
        private string m_Text = "";
        private int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public Font font { get; set; }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool supportRichText { get; set; }
        public float lineSpacing { get; set; }
    }

    public partial class Image : MaskableGraphic
    {
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public bool preserveAspect { get; set; }
    }
}

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public partial class Font : Object
    {
        public Font()
        {
            name = "";
        }

        public Font(string name)
        {
            this.name = name;
        }

        public Material material { get; set; }
    }

    public partial class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public Vector2 pivot { get; internal set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = pivot;
            sprite.name = texture != null ? texture.name : "";
            return sprite;
        }
    }
}
