// Stand-in for the Unity engine's UI and 2D rendering components (UnityEngine.UI, UnityEngine.U2D):
// they hold what the screen shows; nothing is drawn. A SpriteAtlas gives a blank sprite of the name.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
    /// <summary>A blank sprite of the given name (64 x 64 units); no art is loaded.</summary>
    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 64, 64);
        public Sprite(string name) { this.name = name; }
    }

    public class Texture2D : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public Sprite GetSprite(string name)
        {
            if (!sprites.TryGetValue(name, out Sprite s)) sprites[name] = s = new Sprite(name);
            return s;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void RemoveAllListeners() { listeners.Clear(); }
            public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class GridLayoutGroup : Behaviour { }

    public class ContentSizeFitter : Behaviour { }
}
