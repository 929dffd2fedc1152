// Stand-in for Unity's UnityEngine.UI (uGUI): Graphic, MaskableGraphic, Image, Text, Selectable, Button,
// Dropdown, CanvasScaler. Nothing is drawn; these hold the state the game sets and reads.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private static Material _defaultGraphicMaterial;
        [SerializeField]
        private Material _material;

        public Color color { get; set; } = Color.white;

        // Like Unity, a Graphic without its own material uses the one shared default UI material.
        public static Material defaultGraphicMaterial
        {
            get
            {
                if (_defaultGraphicMaterial == null)
                {
                    _defaultGraphicMaterial = new Material((Shader)null);
                }
                return _defaultGraphicMaterial;
            }
        }

        public virtual Material material
        {
            get { return _material != null ? _material : defaultGraphicMaterial; }
            set { _material = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        // Native size: the sprite's size in pixels at 100 pixels per unit.
        public void SetNativeSize()
        {
            if (sprite == null || rectTransform == null)
            {
                return;
            }
            Vector3 size = sprite.bounds.size;
            rectTransform.sizeDelta = new Vector2(size.x * 100f, size.y * 100f);
        }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private Graphic _targetGraphic;

        public bool interactable { get; set; } = true;

        // Unset, the target graphic is the Graphic on the same object (as the editor assigns it).
        public Graphic targetGraphic
        {
            get { return _targetGraphic != null ? _targetGraphic : GetComponent<Graphic>(); }
            set { _targetGraphic = value; }
        }

        public Image image
        {
            get { return targetGraphic as Image; }
            set { _targetGraphic = value; }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [Serializable]
        public class OptionData
        {
            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        [SerializeField]
        private int _value;

        public List<OptionData> options { get; set; } = new List<OptionData>();

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        // Clamped to the options; a change invokes onValueChanged.
        public int value
        {
            get { return _value; }
            set
            {
                int v = options.Count == 0 ? 0 : Math.Max(0, Math.Min(value, options.Count - 1));
                if (v == _value)
                {
                    return;
                }
                _value = v;
                onValueChanged.Invoke(_value);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            _value = 0;
        }

        public void AddOptions(List<string> options)
        {
            foreach (string text in options)
            {
                this.options.Add(new OptionData(text));
            }
        }
    }

    /// <summary>
    /// The body is empty here, unlike Unity's CanvasScaler, which has scale-mode settings and sets
    /// the canvas scale factor.
    /// </summary>
    public class CanvasScaler : UIBehaviour
    {
    }
}
