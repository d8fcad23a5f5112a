// Stand-in for TextMeshPro (TMPro): a UI text that holds its text and colour; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }
}
