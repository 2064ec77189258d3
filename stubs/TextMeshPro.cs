// Stand-in for TextMesh Pro (TMPro): the world-space text that the game's letters carry. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text = string.Empty;
        public int sortingOrder;
    }
}
