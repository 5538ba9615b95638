// Stand-in for the UI-particle asset's OverlayParticles: only a showing/not-showing flag, no rendering.
public static class OverlayParticles
{
    internal static bool s_Showing = true;

    public static void StopContinuousParticles() => s_Showing = false;

    public static void ShowContinuousParticles() => s_Showing = true;
}
