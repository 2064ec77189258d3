// Stand-in for Unity's UI package (UnityEngine.UI): the text, image, button and scroll view members that the
// game's scripts and the example use. Nothing is drawn; the example prints the texts and presses the buttons.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class ScrollRect : Component
    {
        /// <summary>
        /// 1 is the top of the content, 0 the bottom.
        /// </summary>
        public float verticalNormalizedPosition = 1;
    }
}
