// Stand-in for the engine's UI (UnityEngine.UI) and its pointer events (UnityEngine.EventSystems).
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }
}
