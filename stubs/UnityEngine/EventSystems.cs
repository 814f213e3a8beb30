// Stands in for UnityEngine.EventSystems: the pointer event data and the drag handler interfaces
// that UI scripts implement. The host delivers drags by calling these handlers.

namespace UnityEngine.EventSystems
{
    /// <summary>Marker for anything that receives UI events.</summary>
    public interface IEventSystemHandler { }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    /// <summary>
    /// A pointer event: screen positions in pixels (one UI unit per pixel here).
    /// </summary>
    public class PointerEventData
    {
        /// <summary>Where the pointer is now.</summary>
        public Vector2 position { get; set; }
        /// <summary>Where the pointer went down.</summary>
        public Vector2 pressPosition { get; set; }
    }
}
