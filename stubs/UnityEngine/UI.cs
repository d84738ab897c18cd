// Stand-in for Unity's engine (UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.UI): working UnityEvents
// (AddListener, RemoveListener, Invoke), the pointer-event interfaces and PointerEventData, and the UI
// components keeping their values: Text, Image, Button (onClick), InputField (text, onValueChanged, onValidateInput,
// characterLimit), Slider, ScrollRect, RectMask2D, layout groups. No layout engine runs and nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> listeners = new List<Delegate>();

        internal List<Delegate> Listeners { get { return listeners ?? (listeners = new List<Delegate>()); } }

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
        /// <summary>
        /// One-argument events have only Invoke in this stub, while Unity's UnityEvent&lt;T0&gt;
        /// also offers AddListener and RemoveListener.
        /// </summary>
        public void Invoke(T0 arg0) { InvokeAll(d => ((UnityAction<T0>)d)(arg0)); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped in this stub, while Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public bool dragging { get; set; }
    }

    public class EventSystem : UIBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public UnityEngine.FontStyle fontStyle;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour { }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        /// <summary>
        /// Nothing in this stub raises onClick, while Unity's Button raises it on a pointer click
        /// or submit, so a click happens here only through onClick.Invoke().
        /// </summary>
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick ?? (m_OnClick = new ButtonClickedEvent()); }
            set { m_OnClick = value; }
        }
    }

    public class InputField : Selectable
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        public Text textComponent;
        public int characterLimit;
        public OnValidateInput onValidateInput;
        public OnChangeEvent onValueChanged = new OnChangeEvent();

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
    }

    public class Slider : Selectable { }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public bool inertia = true;

        Vector2 normalized = new Vector2(0, 1);

        /// <summary>Where the view stands, 0 to 1 (vertically 1 is the top): setting it moves the content as a user's
        /// scroll does (the host's way to scroll a list).</summary>
        public float verticalNormalizedPosition
        {
            // Both getters return the last value set, clamped, while Unity's ScrollRect reads them
            // back from where the content stands, so moving the content directly leaves these
            // values unchanged here.
            get { return normalized.y; }
            set { Scroll(new Vector2(normalized.x, value)); }
        }

        public float horizontalNormalizedPosition
        {
            get { return normalized.x; }
            set { Scroll(new Vector2(value, normalized.y)); }
        }

        void Scroll(Vector2 to)
        {
            normalized = new Vector2(Mathf.Clamp01(to.x), Mathf.Clamp01(to.y));
            if (content == null) return;
            var view = (viewport != null ? viewport : (RectTransform)transform).rect.size;
            var hidden = content.rect.size - view;
            var p = content.anchoredPosition;
            if (horizontal) p.x = -normalized.x * Mathf.Max(0, hidden.x);
            if (vertical) p.y = (1 - normalized.y) * Mathf.Max(0, hidden.y);
            content.anchoredPosition = p;
        }

        /// <summary>
        /// The drag callbacks are empty, so dragging never moves the content, unlike Unity's
        /// ScrollRect, which scrolls on drag.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class RectMask2D : UIBehaviour { }

    [Serializable]
    public class RectOffset
    {
        public int bottom;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    /// <summary>No layout engine: rebuilding does nothing.</summary>
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}
