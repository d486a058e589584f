// Stand-in for Unity's event system: there is no pointer, so nothing is ever under it.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem _current;

        /// <summary>The scene's event system; one is made when the scene has none.</summary>
        public static EventSystem current
        {
            get
            {
                if (_current == null) _current = FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>();
                return _current;
            }
        }

        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}
