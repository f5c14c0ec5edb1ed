// Stand-in for Unity's UnityEngine.EventSystems: the pointer handler interfaces EngineLoop.tap/pointerDown/pointerUp deliver to.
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

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    /// <summary>
    /// Empty here; Unity's carries pointer position, button and targets.
    /// </summary>
    public class PointerEventData
    {
    }
}
