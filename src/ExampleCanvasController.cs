/*
 * Wires a button that alternates between starting and stopping continuous overlay particles, and
 * mirrors each state into DisableParticles.Particles.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExampleCanvasController : MonoBehaviour
{
    public Button PlayStopToggleButton;
    public static bool particlesPlaying;

    public void Start()
    {
        // The flag is reset on Start, so the first click always starts the particles.
        particlesPlaying = false;
        PlayStopToggleButton.onClick.AddListener(ToggleParticles);
    }
        private void ToggleParticles()
        {
            if (particlesPlaying)
            {
                OverlayParticles.StopContinuousParticles();
                particlesPlaying = false;
                DisableParticles.Particles = false;
            }
            else
            {
                OverlayParticles.ShowContinuousParticles();
                particlesPlaying = true;
                DisableParticles.Particles = true;
            }
        }
}
