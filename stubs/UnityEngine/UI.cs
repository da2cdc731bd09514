// Stand-in for UnityEngine.UI and UnityEngine.Events: the UI components hold their values (text,
// sprite, colour, toggles, button listeners); nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        [System.NonSerialized] List<UnityAction> listeners;
        List<UnityAction> Listeners => listeners ?? (listeners = new List<UnityAction>());
        public void AddListener(UnityAction call) => Listeners.Add(call);
        public void Invoke() { foreach (var call in Listeners.ToArray()) call(); }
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
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        /// <summary>
        /// Setting value here neither clamps it to the options nor raises onValueChanged, as
        /// Unity's Dropdown does.
        /// </summary>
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
