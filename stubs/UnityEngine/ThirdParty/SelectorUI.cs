// Stand-in for the MalbersAnimations character selector asset: it records the chosen character and raises Selected; no rendering, physics or sound.
namespace MalbersAnimations.Selector
{
    public class SelectorUI : UnityEngine.MonoBehaviour
    {
        public static bool Selected;

        // The selector only lets an unlocked character be chosen (the first is always unlocked).
        internal void Select(int character)
        {
            if (character != 1 && UnityEngine.PlayerPrefs.GetInt("Character" + character + "Unlocked") != 1) return;
            UnityEngine.PlayerPrefs.SetInt("SelectedCharacter", character);
            Selected = true;
        }
    }
}
