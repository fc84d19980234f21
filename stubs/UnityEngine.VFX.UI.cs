// A stand-in for the Unity engine's effects and UI.
namespace UnityEngine.VFX {
    public class VisualEffect : Component {
        public int plays;

        /// <summary>
        /// Only counts; Unity's starts the effect.
        /// </summary>
        public void Play() => plays++;
    }
}

namespace UnityEngine.UI {
    public class Image : Component {
        public RectTransform rectTransform = new();
    }
}
