// Stand-in for Unity's engine: the UI components and the pointer events that the event system hands
// on; the host calls them as Unity's event system does on a touch.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }
}
