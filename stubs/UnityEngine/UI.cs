// Stand-in for Unity's engine (not Unity): UI components, RectTransform, Canvas and the no-argument UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// In Unity, `UnityAction` and `UnityEvent` live in `UnityEngine.Events`; this stub puts them
    /// directly in `UnityEngine`.
    /// </summary>
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        // Anchors are taken to meet at the pivot, so the anchored position is the local position's x and y.
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);
    }

    /// <summary>
    /// This stub's `Canvas` is empty, whereas Unity's `Canvas` has members such as render mode,
    /// sorting order and scale factor.
    /// </summary>
    public class Canvas : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        GameObject selected;
        public GameObject currentSelectedGameObject => selected;
        /// <summary>
        /// This stub only stores the object, whereas Unity's `EventSystem` also sends deselect and
        /// select events to the previous and new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject go) { selected = go; }
        void OnEnable() { current = this; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Font m_Font;
        public string text { get => m_Text; set => m_Text = value; }
        public Font font { get => m_Font; set => m_Font = value; }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Selectable : Behaviour
    {
        public void Select()
        {
            if (EventSystems.EventSystem.current != null)
                EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    /// <summary>
    /// This stub never invokes `onClick`, whereas Unity's `Button` invokes it on a pointer click or
    /// a submit.
    /// </summary>
    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;
        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        /// <summary>
        /// This stub's `Slider` has no `onValueChanged`, which Unity's `Slider` raises from this
        /// setter when the value changes.
        /// </summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }
}
