// Plain stand-in for Unity's UI (UnityEngine.UI), not the engine: a Text keeps its state and draws
// nothing.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}
