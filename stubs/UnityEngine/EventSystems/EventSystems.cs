// Stand-in for Unity's EventSystems interfaces and event data (types only); no rendering, physics or sound.
namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    // Nothing sends pointer events here, so none is ever made.
    public class PointerEventData
    {
    }
}
