// Stand-in for the Unity engine's UI and events (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): only what the game's scripts and the start call; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal UnityEventBase Copy()
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.CopyListeners();
            return copy;
        }

        protected abstract void CopyListeners();
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
        protected override void CopyListeners() { listeners = new List<UnityAction>(listeners); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
        protected override void CopyListeners() { listeners = new List<UnityAction<T0>>(listeners); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public sealed class Text : Component
    {
        string shown = "";
        public Color color = new Color(0, 0, 0, 1);

        // As in Unity, changing the text of a destroyed Text throws.
        public string text
        {
            get { return shown; }
            set
            {
                if (destroyed && shown != value) throw new System.InvalidOperationException("The object of type 'Text' has been destroyed but you are still trying to access it.");
                shown = value;
            }
        }
    }

    public sealed class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    // As in Unity, onValueChanged fires only when the value changes.
    public sealed class Toggle : Component
    {
        bool on = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public sealed class Slider : Component { }
}

namespace UnityEngine.EventSystems
{
    // The game's scripts name this namespace and use nothing from it.
    internal static class EventSystem { }
}
