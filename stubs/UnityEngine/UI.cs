// Stand-in for Unity's UI and event system: the Text, Image, Button and Scrollbar components, and the
// drag events with their handler interfaces. Only the members that the game's scripts call.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive()
        {
            return gameObject.activeInHierarchy;
        }
    }

    public class PointerEventData
    {
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }
}
