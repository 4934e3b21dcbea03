// Stand-in for TextMeshPro (TMPro): a text component's string and colour, with nothing drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text;
        public Color color = Color.white;
    }
}
