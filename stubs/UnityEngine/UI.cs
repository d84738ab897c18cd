// Stand-in for Unity's engine (UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.UI): working UnityEvents
// (AddListener, RemoveAllListeners, Invoke), the pointer-event interfaces and PointerEventData, and the UI
// components keeping their values: Text, Image, Button (onClick), InputField (text, onValueChanged, onEndEdit,
// onValidateInput, characterLimit), Slider, Toggle, ScrollRect, Scrollbar, masks, layout groups. No layout engine
// runs and nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> listeners = new List<Delegate>();

        internal List<Delegate> Listeners { get { return listeners ?? (listeners = new List<Delegate>()); } }

        public void RemoveAllListeners() { Listeners.Clear(); }

        public int GetPersistentEventCount() { return 0; }

        /// <summary>How many listeners were added at run time.</summary>
        public int ListenerCount { get { return Listeners.Count; } }

        internal void InvokeAll(Action<Delegate> call)
        {
            foreach (var d in Listeners.ToArray())
            {
                try { call(d); }
                catch (Exception e) { StandIn.Engine.Report(e); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Listeners.Add(call); }
        public void RemoveListener(UnityAction call) { Listeners.Remove(call); }
        public void Invoke() { InvokeAll(d => ((UnityAction)d)()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Listeners.Remove(call); }
        public void Invoke(T0 arg0) { InvokeAll(d => ((UnityAction<T0>)d)(arg0)); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Listeners.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Listeners.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokeAll(d => ((UnityAction<T0, T1>)d)(arg0, arg1)); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public bool used { get; private set; }
        public void Use() { used = true; }
        public GameObject selectedObject { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public Vector3 worldPosition { get; set; }
        public Vector2 screenPosition { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int pointerId { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject rawPointerPress { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public Camera pressEventCamera { get; set; }
        public Camera enterEventCamera { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
        public bool IsPointerOverGameObject() { return false; }
        public bool IsPointerOverGameObject(int pointerId) { return false; }
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, e) => h.OnPointerClick((PointerEventData)e); } }
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, e) => h.OnPointerDown((PointerEventData)e); } }
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return (h, e) => h.OnPointerUp((PointerEventData)e); } }
        public static EventFunction<IBeginDragHandler> beginDragHandler { get { return (h, e) => h.OnBeginDrag((PointerEventData)e); } }
        public static EventFunction<IDragHandler> dragHandler { get { return (h, e) => h.OnDrag((PointerEventData)e); } }
        public static EventFunction<IEndDragHandler> endDragHandler { get { return (h, e) => h.OnEndDrag((PointerEventData)e); } }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool any = false;
            foreach (var h in target.GetComponents<T>())
            {
                any = true;
                try { functor(h, eventData); }
                catch (Exception e) { StandIn.Engine.Report(e); }
            }
            return any;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetLayoutDirty() { }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color = new Color(color.r, color.g, color.b, alpha); }
        public void CrossFadeColor(Color target, float duration, bool ignoreTimeScale, bool useAlpha) { color = target; }
    }

    public class MaskableGraphic : Graphic
    {
        public bool maskable = true;
    }

    public enum HorizontalWrapMode { Wrap, Overflow }

    public enum VerticalWrapMode { Truncate, Overflow }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public Font font;
        public int fontSize = 14;
        public UnityEngine.FontStyle fontStyle;
        public TextAnchor alignment;
        public bool supportRichText = true;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize, resizeTextMaxSize;
        public float lineSpacing = 1f;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public float preferredWidth { get { return m_Text.Length * fontSize * 0.5f; } }
        public float preferredHeight { get { return fontSize * 1.2f * (1 + m_Text.Split('\n').Length - 1); } }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        public Sprite sprite;
        public Sprite overrideSprite;
        public Type type;
        public FillMethod fillMethod;
        public float fillAmount = 1f;
        public bool fillClockwise = true;
        public int fillOrigin;
        public bool preserveAspect;

        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public float colorMultiplier, fadeDuration;

        public static ColorBlock defaultColorBlock
        {
            get { return new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, selectedColor = Color.white, disabledColor = Color.white, colorMultiplier = 1, fadeDuration = 0.1f }; }
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public ColorBlock colors = ColorBlock.defaultColorBlock;

        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public virtual void Select() { }
        public bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick ?? (m_OnClick = new ButtonClickedEvent()); }
            set { m_OnClick = value; }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }

        public enum InputType { Standard, AutoCorrect, Password }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        public Text textComponent;
        public Graphic placeholder;
        public int characterLimit;
        public ContentType contentType;
        public LineType lineType;
        public InputType inputType;
        public TouchScreenKeyboardType keyboardType;
        public bool readOnly;
        public OnValidateInput onValidateInput;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();

        public bool isFocused { get; private set; }

        /// <summary>Setting text from code raises onValueChanged, as Unity does; typing goes through Type.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                var v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == m_Text) return;
                m_Text = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>Types characters as a user would: each goes through onValidateInput and the character limit.</summary>
        public void Type(string typed)
        {
            foreach (char ch in typed)
            {
                if (characterLimit > 0 && m_Text.Length >= characterLimit) break;
                char c = onValidateInput != null ? onValidateInput(m_Text, m_Text.Length, ch) : ch;
                if (c == '\0') continue;
                text = m_Text + c;
            }
        }

        /// <summary>Ends the edit, as leaving the field does.</summary>
        public void EndEdit() { onEndEdit.Invoke(m_Text); }

        public void ActivateInputField() { isFocused = true; }
        public void DeactivateInputField() { isFocused = false; }
        public void ForceLabelUpdate() { }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        public RectTransform fillRect;
        public RectTransform handleRect;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return m_Value; }
            set
            {
                var v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        public float normalizedValue
        {
            get { return maxValue == minValue ? 0 : (m_Value - minValue) / (maxValue - minValue); }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        public ToggleGroup group;
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
    }

    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        public float size = 0.2f;
        public int numberOfSteps;
        public ScrollEvent onValueChanged = new ScrollEvent();

        public float value
        {
            get { return m_Value; }
            set
            {
                var v = Mathf.Clamp01(value);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public MovementType movementType = MovementType.Elastic;
        public float elasticity = 0.1f;
        public bool inertia = true;
        public float decelerationRate = 0.135f;
        public float scrollSensitivity = 1f;
        public Scrollbar horizontalScrollbar;
        public Scrollbar verticalScrollbar;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        Vector2 normalized = new Vector2(0, 1);

        public Vector2 velocity { get; set; }

        public Vector2 normalizedPosition
        {
            get { return normalized; }
            set
            {
                var v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
                if (v == normalized) return;
                normalized = v;
                if (content != null)
                {
                    // The content moves so that the normalized position shows: 1 is the top (vertical), 0 the left.
                    var view = (viewport != null ? viewport : (RectTransform)transform).rect.size;
                    var hidden = content.rect.size - view;
                    var p = content.anchoredPosition;
                    if (horizontal) p.x = -v.x * Mathf.Max(0, hidden.x);
                    if (vertical) p.y = (1 - v.y) * Mathf.Max(0, hidden.y);
                    content.anchoredPosition = p;
                }
                onValueChanged.Invoke(v);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return normalized.x; }
            set { normalizedPosition = new Vector2(value, normalized.y); }
        }

        public float verticalNormalizedPosition
        {
            get { return normalized.y; }
            set { normalizedPosition = new Vector2(normalized.x, value); }
        }

        public void StopMovement() { velocity = Vector2.zero; }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnScroll(PointerEventData data) { }
    }

    public class Mask : UIBehaviour
    {
        public bool showMaskGraphic = true;
    }

    public class RectMask2D : UIBehaviour { }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;

        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }

        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public TextAnchor childAlignment;
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
        public bool childForceExpandWidth = true;
        public bool childForceExpandHeight = true;
        public bool childControlWidth;
        public bool childControlHeight;
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        public FitMode horizontalFit, verticalFit;
    }

    public class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout;
        public float minWidth = -1, minHeight = -1, preferredWidth = -1, preferredHeight = -1, flexibleWidth = -1, flexibleHeight = -1;
    }

    public class CanvasScaler : UIBehaviour { }

    public class GraphicRaycaster : UIBehaviour { }

    public class Outline : Shadow { }

    public class Shadow : UIBehaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance = new Vector2(1, -1);
    }

    /// <summary>No layout engine: rebuilding does nothing.</summary>
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
}
