// Stand-in for the Unity engine: UnityEngine.UI. Nothing is drawn; the widgets hold their values,
// a Button invokes onClick when clicked, a Slider clamps its value and reports changes.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        Color m_Color = Color.white;
        [SerializeField]
        Material m_Material;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>Without a material of its own a graphic gets a default one.</summary>
        public virtual Material material
        {
            get
            {
                // The default is stored in m_Material here, so later reads and copies treat it as
                // the graphic's own; Unity's getter returns the shared default without storing it.
                if (m_Material == null)
                    m_Material = new Material(new Shader { name = "UI/Default" }) { name = "Default UI Material" };
                return m_Material;
            }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Text : Graphic
    {
        [SerializeField]
        string m_Text = "";
        [SerializeField]
        int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        /// <summary>A plain estimate: wide (CJK) characters a font size across, others half.</summary>
        public virtual float preferredWidth
        {
            get
            {
                float width = 0f;
                foreach (char ch in m_Text)
                    width += ch >= 0x2E80 ? m_FontSize : m_FontSize * 0.5f;
                return width;
            }
        }
    }

    public class Image : Graphic
    {
        [SerializeField]
        Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField]
        bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [SerializeField]
        UnityEvent m_OnClick = new UnityEvent();

        public UnityEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored here; Unity's Button reacts only to the left button.
            if (IsActive() && interactable)
                m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [SerializeField]
        float m_Value;
        [SerializeField]
        UnityEvent<float> m_OnValueChanged = new UnityEvent<float>();

        /// <summary>Clamped to [0, 1]; a change is reported to onValueChanged.</summary>
        public virtual float value
        {
            get { return m_Value; }
            set
            {
                // The range is always [0, 1], because this stub has no minValue, maxValue or
                // wholeNumbers for Unity's Slider to apply.
                float v = Mathf.Clamp01(value);
                if (v == m_Value)
                    return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        public UnityEvent<float> onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }
    }
}
