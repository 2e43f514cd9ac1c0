// Stands in for the engine's UI components (UnityEngine.UI: Graphic, Text, Image, Selectable, Button, Toggle,
// ToggleGroup, InputField, Scrollbar, ScrollRect). A plain stand-in that keeps the state and raises the events; nothing
// is drawn. Press() on Button and Toggle is a stand-in helper: what a click does. Not the engine's code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    [RequireComponent(typeof(RectTransform))]
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        internal bool Clickable => isActiveAndEnabled && interactable;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // Stand-in helper: a click. Returns whether the button took it (active and interactable).
        public bool Press()
        {
            if (!Clickable) return false;
            onClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        bool on;
        ToggleGroup grp;

        public ToggleGroup group
        {
            get => grp;
            set
            {
                grp?.toggles.Remove(this);
                grp = value;
                if (grp == null) return;
                if (!grp.toggles.Contains(this)) grp.toggles.Add(this);
                if (on) grp.NotifyToggleOn(this);
            }
        }

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (grp != null && (on || (!grp.allowSwitchOff && !grp.AnyTogglesOn())))
                {
                    on = true;
                    grp.NotifyToggleOn(this);
                }
                if (on == value) onValueChanged.Invoke(on);
            }
        }

        // Stand-in helper: a click flips the toggle (an on toggle in a group without switch-off stays on).
        public bool Press()
        {
            if (!Clickable) return false;
            isOn = !isOn;
            return true;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff { get; set; }
        internal readonly List<Toggle> toggles = new List<Toggle>();

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var t in toggles.ToArray())
                if (t != toggle) t.isOn = false;
        }

        public bool AnyTogglesOn() => toggles.Any(t => t.isOn);
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        string value = "";
        public string text
        {
            get => value;
            set
            {
                string v = value ?? "";
                if (v == this.value) return;
                this.value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        float v;
        public float value { get => v; set => v = Mathf.Clamp01(value); }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
    }
}
