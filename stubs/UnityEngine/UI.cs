// Stand-in for the Unity engine: the UI, event and scene parts the scripts call.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour { }

    public class Text : Behaviour { public string text; }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { public Vector2 position; }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Scene files are not written: the host registers what builds a scene by name.
        public static Action<string> builder;

        public static void LoadScene(string sceneName)
        {
            foreach (var t in Engine.roots) t.gameObject.destroyed = true;
            Engine.roots.Clear();
            builder(sceneName);
        }
    }
}
