// Stand-in for the MalbersAnimations character selector asset (only the shared Selected flag); no rendering, physics or sound.
namespace MalbersAnimations.Selector
{
    public class SelectorUI : UnityEngine.MonoBehaviour
    {
        public static bool Selected;
    }
}
