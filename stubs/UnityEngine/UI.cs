// Stand-in for Unity's UI (UnityEngine.UI): the components are data. A Text keeps its string and colour
// (what the `screen` command reads), an Image its sprite, colour and fill, a Button its onClick listeners
// and interactable flag, a Slider its clamped value, a Toggle its isOn, an InputField its text and edit
// events, a ScrollRect its scroll flags and positions. Nothing is drawn; Graphic and Selectable derive
// from MonoBehaviour (through UIBehaviour), as in Unity, so `enabled` works.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor;
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite, disabledSprite;
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        public bool interactable { get; set; } = true;
        public Transition transition = Transition.ColorTint;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white };
        public Graphic targetGraphic;
        // The editor sets targetGraphic to the Graphic on the button's own object when the button is added.
        public Image image { get => (targetGraphic ?? GetComponent<Graphic>()) as Image; set => targetGraphic = value; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float min, max = 1f, val;
        public float minValue { get => min; set { min = value; this.value = val; } }
        public float maxValue { get => max; set { max = value; this.value = val; } }
        public float value { get => val; set => val = Mathf.Clamp(value, min, max); }
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public string text { get; set; } = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
    }

    public class ScrollRect : UIBehaviour
    {
        public bool horizontal = true, vertical = true;
        public float horizontalNormalizedPosition, verticalNormalizedPosition;
    }
}
