// Stand-in for the Unity engine's UnityEngine.UI, which can't be had outside Unity: the members src/Scripts call.
using System;

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public ColorBlock colors;

        public class ButtonClickedEvent
        {
            Action calls;
            public void AddListener(Action call) { calls += call; }
            public void Invoke() { calls?.Invoke(); }
        }
    }

    public struct ColorBlock
    {
        public Color highlightedColor;
    }

    public class Text : Component
    {
        public string text;
        public TextAnchor alignment;
    }
}
