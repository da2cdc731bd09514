// Stand-in for UnityEngine.UI and UnityEngine.Events: the UI components hold their values (text,
// sprite, colour, toggles, button listeners); nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        [System.NonSerialized] List<UnityAction> listeners;
        List<UnityAction> Listeners => listeners ?? (listeners = new List<UnityAction>());
        public void AddListener(UnityAction call) => Listeners.Add(call);
        public void RemoveListener(UnityAction call) => Listeners.Remove(call);
        public void RemoveAllListeners() => Listeners.Clear();
        public void Invoke() { foreach (var call in Listeners.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        [System.NonSerialized] List<UnityAction<T0>> listeners;
        List<UnityAction<T0>> Listeners => listeners ?? (listeners = new List<UnityAction<T0>>());
        public void AddListener(UnityAction<T0> call) => Listeners.Add(call);
        public void RemoveAllListeners() => Listeners.Clear();
        public void Invoke(T0 arg) { foreach (var call in Listeners.ToArray()) call(arg); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize = 10;
        public int resizeTextMaxSize = 40;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool on;
        public ToggleEvent onValueChanged { get; } = new ToggleEvent();
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public int value;
        public List<OptionData> options = new List<OptionData>();
        public void ClearOptions() { options.Clear(); value = 0; }
        public void AddOptions(List<string> texts) { foreach (var t in texts) options.Add(new OptionData(t)); }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical;
    }

    public class GridLayoutGroup : Behaviour { }
}

namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }
}
