// Stand-in for Unity's UnityEngine.EventSystems: the pointer handler interfaces, PointerEventData and
// UIBehaviour (base of the UI components). Events are sent by UnityHost.PointerDown/Up/Exit.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
