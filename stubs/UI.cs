// Stand-in for the Unity engine's UI and event system.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>
        /// Never null here, unlike Unity, where current is null when no EventSystem is active.
        /// </summary>
        public static EventSystem current = new();
        public GameObject currentSelectedGameObject;
    }
}
