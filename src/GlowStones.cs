using UnityEngine;

public class GlowStones : MonoBehaviour
{
    public Color color;
    
    public static bool clear;

    float start = .5f; //0 for NO glow, 1 for Full glow
    float speed = 4f; // Base speed (higher is faster)
    float difference = .5f;
    float emission;

    // Update is called once per frame
    void Update()
    {
        Renderer rend = GetComponent<Renderer>();
        // Emission runs from .5 to 1 and back, taking 0.125 s each way.
        emission = (start + Mathf.PingPong(Time.time * speed, difference));
        Color baseColor = color;
        Color finalColor = baseColor * Mathf.LinearToGammaSpace(emission);
        // Reading material gives this renderer its own copy of the material.
        rend.material.SetColor("_EmissionColor", finalColor);
    }
}
