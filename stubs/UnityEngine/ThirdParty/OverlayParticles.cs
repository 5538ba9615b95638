// Stand-in for the UI-particle asset's OverlayParticles: the game's calls do nothing, as there is no rendering.
public static class OverlayParticles
{
    public static void StopContinuousParticles() { }

    public static void ShowContinuousParticles() { }
}
