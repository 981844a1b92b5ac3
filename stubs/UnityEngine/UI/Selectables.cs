// Stand-in for UnityEngine.UI selectables: Selectable, Button, Toggle, ToggleGroup, Slider, InputField, Dropdown.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, ISelectHandler, IDeselectHandler
    {
        [SerializeField] private Graphic m_TargetGraphic;
        bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        /// <summary>
        /// Only held: no colour tint or sprite swap is applied to it on hover, press or disable, as
        /// Unity's Selectable does by default.
        /// </summary>
        public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }

        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = StandIn.Find<CanvasGroup>(t.gameObject);
                if (g == null || !g.enabled) continue;
                if (!g.interactable) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            // With no current EventSystem this dereferences null and throws, whereas Unity's
            // Selectable checks EventSystem.current and then skips selecting.
            if (IsInteractable()) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        void Press() { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        /// <summary>
        /// Never shown or hidden here; Unity's Toggle fades this graphic in or out as isOn changes.
        /// </summary>
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();
        ToggleGroup m_Group;
        bool m_IsOn;

        public ToggleGroup group { get { return m_Group; } set { SetToggleGroup(value, true); } }
        public bool isOn { get { return m_IsOn; } set { Set(value); } }

        protected override void OnEnable() { base.OnEnable(); SetToggleGroup(m_Group, false); }
        protected override void OnDisable() { SetToggleGroup(null, false); base.OnDisable(); }

        void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
            if (setMemberValue) m_Group = newGroup;
            if (newGroup != null && IsActive()) newGroup.RegisterToggle(this);
            if (newGroup != null && m_IsOn && IsActive()) newGroup.NotifyToggleOn(this);
        }

        void Set(bool value)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.IsActive() && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
            }
            onValueChanged.Invoke(m_IsOn);
        }

        void InternalToggle() { if (IsActive() && IsInteractable()) isOn = !isOn; }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) InternalToggle(); }
        public virtual void OnSubmit(BaseEventData eventData) { InternalToggle(); }
    }

    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> m_Toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }

        /// <summary>
        /// The toggle's membership is not checked, whereas Unity's ToggleGroup throws an
        /// ArgumentException for a toggle that is not in the group.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle) { foreach (var t in m_Toggles.ToArray()) if (t != toggle) t.isOn = false; }
        public void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }
        public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
        public bool AnyTogglesOn() { return m_Toggles.Find(t => t.isOn) != null; }
    }

    public class Slider : Selectable, IDragHandler
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        Direction m_Direction;
        float m_MinValue, m_MaxValue = 1f, m_Value;
        bool m_WholeNumbers;
        SliderEvent m_OnValueChanged = new SliderEvent();

        public Direction direction { get { return m_Direction; } set { m_Direction = value; } }
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, true); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value, true); } }
        public virtual float value { get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value, true); } }
        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.Clamp01((value - m_MinValue) / (m_MaxValue - m_MinValue)); }
            set { this.value = m_MinValue + (m_MaxValue - m_MinValue) * Mathf.Clamp01(value); }
        }
        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>
        /// includeRectLayouts is ignored and the rect is never flipped, while Unity's Slider
        /// mirrors its layout when it is true and the axis or reversal changes.
        /// </summary>
        public void SetDirection(Direction direction, bool includeRectLayouts) { m_Direction = direction; }

        protected virtual void Set(float input, bool sendCallback)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            // No fill or handle rect follows the value here; Unity's Slider moves both on each
            // change.
            m_Value = v;
            if (sendCallback) m_OnValueChanged.Invoke(v);
        }

        // The value follows the pointer along the slider's own rect.
        void UpdateDrag(PointerEventData eventData)
        {
            var rt = transform as RectTransform;
            Vector2 p;
            if (rt == null || !RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out p)) return;
            int axis = m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft ? 0 : 1;
            Rect r = rt.rect;
            float size = axis == 0 ? r.width : r.height;
            if (size <= 0f) return;
            float n = Mathf.Clamp01(((axis == 0 ? p.x : p.y) - (axis == 0 ? r.xMin : r.yMin)) / size);
            normalizedValue = m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom ? 1f - n : n;
        }

        bool MayDrag(PointerEventData e) { return IsActive() && IsInteractable() && e.button == PointerEventData.InputButton.Left; }
        public override void OnPointerDown(PointerEventData eventData) { if (!MayDrag(eventData)) return; base.OnPointerDown(eventData); UpdateDrag(eventData); }
        public virtual void OnDrag(PointerEventData eventData) { if (MayDrag(eventData)) UpdateDrag(eventData); }
    }

    // Editing goes through the on-screen keyboard as on a phone: selecting the field opens touchScreenKeyboard; its text is
    // copied into the field in LateUpdate; when the keyboard closes (Done or Canceled) the field deactivates and fires onEndEdit.
    public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        protected TouchScreenKeyboard m_Keyboard;
        string m_Text = string.Empty, m_OriginalText = string.Empty;
        bool m_HasFocus, m_WasCanceled;
        OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        SubmitEvent m_OnEndEdit = new SubmitEvent();

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public TouchScreenKeyboard touchScreenKeyboard { get { return m_Keyboard; } }
        public bool isFocused { get { return m_HasFocus; } }

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? string.Empty;
                if (m_Text == v) return;
                m_Text = v;
                if (m_Keyboard != null) m_Keyboard.text = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        public void ActivateInputField()
        {
            if (m_HasFocus || !IsActive() || !IsInteractable()) return;
            m_HasFocus = true; m_WasCanceled = false; m_OriginalText = m_Text;
            m_Keyboard = TouchScreenKeyboard.Open(m_Text);
        }

        public void DeactivateInputField()
        {
            if (!m_HasFocus) return;
            m_HasFocus = false;
            if (m_WasCanceled) text = m_OriginalText;
            if (m_Keyboard != null) { m_Keyboard.active = false; m_Keyboard = null; }
            m_OnEndEdit.Invoke(m_Text);
        }

        protected virtual void LateUpdate()
        {
            if (m_Keyboard == null) return;
            if (m_Keyboard.text != m_Text) text = m_Keyboard.text;
            if (m_Keyboard.status != TouchScreenKeyboard.Status.Visible)
            {
                if (m_Keyboard.status == TouchScreenKeyboard.Status.Canceled) m_WasCanceled = true;
                DeactivateInputField();
            }
        }

        public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); ActivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) ActivateInputField(); }
        public virtual void OnSubmit(BaseEventData eventData) { if (IsActive() && IsInteractable() && !m_HasFocus) ActivateInputField(); }
    }

    /// <summary>
    /// Has no click or submit handling: a click only selects it and no option list ever opens,
    /// unlike Unity's Dropdown, which shows its list.
    /// </summary>
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
            public string text { get; set; }
            public Sprite image { get; set; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        List<OptionData> m_Options = new List<OptionData>();
        int m_Value;
        DropdownEvent m_OnValueChanged = new DropdownEvent();

        public Text captionText { get; set; }
        public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].text : string.Empty;
        }
        public void AddOptions(List<OptionData> options) { m_Options.AddRange(options); RefreshShownValue(); }
        public void AddOptions(List<string> options) { foreach (var s in options) m_Options.Add(new OptionData(s)); RefreshShownValue(); }
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }
    }
}
