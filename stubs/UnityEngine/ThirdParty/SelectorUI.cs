// Stand-in for the MalbersAnimations character selector asset: it records the chosen character and raises Selected; no rendering, physics or sound.
namespace MalbersAnimations.Selector
{
    public class SelectorUI : UnityEngine.MonoBehaviour
    {
        public static bool Selected;

        internal void Select(int character)
        {
            UnityEngine.PlayerPrefs.SetInt("SelectedCharacter", character);
            Selected = true;
        }
    }
}
