// Stand-in helper: puts the third-party stand-ins back to their start state for Host.Reset; no rendering, physics or sound.
namespace UnityEngine
{
    internal static class ThirdPartyState
    {
        internal static void Reset()
        {
            gmTerminator.s_Sent.Clear();
            OverlayParticles.s_Showing = true;
            MalbersAnimations.Selector.SelectorUI.Selected = false;
        }
    }
}
