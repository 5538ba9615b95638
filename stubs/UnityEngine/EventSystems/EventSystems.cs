// Stand-in for Unity's EventSystems interfaces and event data (types only); no rendering, physics or sound.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public abstract class AbstractEventData
    {
        internal AbstractEventData() { }
    }

    public class BaseEventData : AbstractEventData
    {
        internal BaseEventData() { }
    }

    public class PointerEventData : BaseEventData
    {
        internal PointerEventData() { }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
