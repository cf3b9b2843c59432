// Stand-in for TextMeshPro (TMPro): text components that keep their text.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
    }
}
