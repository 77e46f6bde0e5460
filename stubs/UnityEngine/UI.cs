// Stand-in for the game engine's UI components (UnityEngine.UI): only the members that the project
// calls. Drawing is not done: a Graphic holds what it would show.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        public bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [NonSerialized]
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Selectable
    {
        [NonSerialized]
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        private float current;

        /// <summary>Kept within 0..1; a change is sent to onValueChanged.</summary>
        public float value
        {
            get { return current; }
            set
            {
                value = Math.Clamp(value, 0f, 1f);
                if (value == current)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public float normalizedValue
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    public class Toggle : Selectable
    {
        [NonSerialized]
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        private bool on;

        /// <summary>A change is sent to onValueChanged; a toggle turned on turns off the others of its group.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (value == on)
                    return;
                on = value;
                if (value)
                    GetComponentInParent<ToggleGroup>()?.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>Its toggles are the ones below it.</summary>
    public class ToggleGroup : MonoBehaviour
    {
        /// <summary>Told that toggle is on, turns the others off.</summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in GetComponentsInChildren<Toggle>(true))
            {
                if (other != toggle)
                    other.isOn = false;
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        /// <summary>Its child named Content, which holds the list.</summary>
        public RectTransform content
        {
            get { return (RectTransform)transform.Find("Content"); }
        }
    }

    public class GraphicRaycaster : Behaviour
    {
    }
}
