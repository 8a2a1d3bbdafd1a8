// A stand-in for the Unity engine: the UI Image, Text and Button keep their values and draw nothing;
// a Button's onClick runs its listeners when the host clicks it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> _listeners = new List<Action>();

        public void AddListener(Action call) { _listeners.Add(call); }

        public void Invoke()
        {
            foreach (Action call in _listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture2D texture;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>The data of a pointer event, as the host raises the UI drag events.</summary>
    public class PointerEventData
    {
        public Vector2 position;
    }
}
