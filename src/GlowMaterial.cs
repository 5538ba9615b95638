/*
 * Swaps in material4 on the Main4 and Quick4 scenes. While the static clear flag is set, outside
 * the tutorial scenes, it pulses the material's emission colour.
 */
using UnityEngine;

public class GlowMaterial : MonoBehaviour
{
    public Color color;

    public static bool clear;

    float start = .125f;
    float speed = .25f;  // Base speed (higher is faster);
    float difference = .25f;
    float emission;
    public Material material4;

    void Start()
    {
        // clear is static, so each GlowMaterial that starts resets it for all instances.
        clear = false;
        if(Application.loadedLevelName == "Main4" || Application.loadedLevelName == "Quick4")
        {
                GetComponent<Renderer>().material = material4;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (clear && Application.loadedLevelName != "Tutorial" && Application.loadedLevelName != "Tutorial1" && Application.loadedLevelName != "Tutorial2" && Application.loadedLevelName != "Tutorial3")
        {
            Renderer rend = GetComponent<Renderer>();
            // Emission ping-pongs between 0.125 and 0.375. With speed .25 it takes 1 second to
            // rise and 1 to fall, then it is converted to gamma space before scaling color.
            emission = (start + Mathf.PingPong(Time.time * speed, difference));
            Color baseColor = color;
            Color finalColor = baseColor * Mathf.LinearToGammaSpace(emission);
            rend.material.SetColor("_EmissionColor", finalColor);
        }
    }
}
