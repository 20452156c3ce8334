// Stand-in for the Unity engine's UI components: only the members the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // Listeners added while the game runs are not part of a copy, as in the engine.
        internal override Component CopyTo(GameObject g)
        {
            Button b = (Button)base.CopyTo(g);
            b.onClick = new ButtonClickedEvent();
            return b;
        }

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action a) => listeners.Add(a);
            public void RemoveAllListeners() => listeners.Clear();

            public void Invoke()
            {
                foreach (Action a in listeners.ToArray())
                {
                    a();
                }
            }
        }
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);

        public void SetNativeSize()
        {
        }
    }

    public class Slider : Component
    {
        public float minValue;
        public float maxValue = 1;
        public float value;
    }

    public class Scrollbar : Component
    {
        public float value;
    }
}
