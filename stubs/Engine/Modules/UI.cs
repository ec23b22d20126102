// Stand-in for the Unity engine's UI module (UnityEngine.UI): graphics, text, images and the input field.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        Sprite overridden;
        /// <summary>Shown instead of sprite when set; reads back as sprite otherwise.</summary>
        public Sprite overrideSprite { get => overridden != null ? overridden : sprite; set => overridden = value; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    /// <summary>Setting text shows it in textComponent; onEndEdit runs when the user ends an edit (the host invokes it).</summary>
    public class InputField : MonoBehaviour
    {
        public class SubmitEvent : UnityEvent<string> { }

        public Text textComponent;
        [NonSerialized] public SubmitEvent onEndEdit = new SubmitEvent();
        string value = "";

        public string text
        {
            get => value;
            set
            {
                this.value = value ?? "";
                if (textComponent != null) textComponent.text = this.value;
            }
        }
    }
}
