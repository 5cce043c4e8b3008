// Stand-in for Unity's UI components Button, Text, InputField and Image: values only, nothing drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
    }
}
