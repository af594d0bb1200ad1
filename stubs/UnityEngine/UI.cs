// Stand-in for Unity's UI and event types (UnityEngine.UI, UnityEngine.Events). Not Unity's code:
// only the members the game's scripts and host/ use; what they show is read by host/'s `show`.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn = true;

        /// <summary>Fires onValueChanged only when the value changes.</summary>
        public bool isOn
        {
            get { return _isOn; }
            set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Slider : Selectable
    {
        public float minValue, maxValue = 1;
        float _value;
        /// <summary>
        /// Clamps like Unity's Slider but fires no change event, where Unity's Slider invokes
        /// onValueChanged.
        /// </summary>
        public float value { get { return _value; } set { _value = System.Math.Clamp(value, minValue, maxValue); } }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Outline : MonoBehaviour
    {
        public Color32 effectColor;
    }
}
