// Stand-in for TextMesh Pro (TMPro): text components that just hold their string.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";

        public void SetText(string value)
        {
            text = value;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
        public Color color = Color.white;
    }
}
