/*
 * Replaces this renderer's material with material4 when the loaded scene is Main4 or Quick4.
 */
using UnityEngine;

public class Material4 : MonoBehaviour {

    public Material material4;


    // Use this for initialization
    void Start()
    {
        if (Application.loadedLevelName == "Main4" || Application.loadedLevelName == "Quick4")
        {
            GetComponent<Renderer>().material = material4;
        }
    }
}
