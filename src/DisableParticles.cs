/*
 * Each frame, sets the particles object active or inactive to match the static Particles flag, so
 * a single change, such as one from ExampleCanvasController, reaches every instance.
 */
using UnityEngine;

public class DisableParticles : MonoBehaviour
{
    public GameObject particles;
    public static bool Particles = true;

    // Update is called once per frame
    void Update()
    {
        if (Particles)
        {
            particles.gameObject.SetActive(true);
        }
        if (!Particles)
        {
            particles.gameObject.SetActive(false);
        }
    }
}
