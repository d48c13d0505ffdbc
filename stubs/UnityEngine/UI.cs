// Stand-in for Unity's UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.SceneManagement,
// written from what this project calls. Not Unity.

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public TextAnchor alignment;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Slider : Component
    {
        public float value;
    }

    public class InputField : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Destroys every root object that DontDestroyOnLoad does not keep, then builds the scene
        /// registered for that index.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            StandIn.DestroyRoots(false);
            StandIn.scenes[sceneBuildIndex]();
        }
    }
}
