// Stand-in for the game engine's own UI types (UnityEngine.UI) that the scripts name.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour { }

    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }
}
