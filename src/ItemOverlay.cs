using UnityEngine;
using UnityEngine.UI;

public class ItemOverlay : MonoBehaviour
{
    //Values to be able to be displayed
    public GameObject Overlay;
    public GameObject Overlay2;
    public GameObject FreeOverlay;
    //Variable to allow lighten to be overlayed
    public static bool lightenOverlay;
    //Variable to allow darken to be overlayed
    public static bool darkenOverlay;

    public void CallDarken()
    {
        Darken();
    }

    /// <summary>
    /// Each flag is a one-shot request: the first ItemOverlay to update handles it and clears it.
    /// </summary>
    void Update()
    {
        if (lightenOverlay)
        {
            CallLighten();
            lightenOverlay = false;
        }
        if (darkenOverlay)
        {
            CallDarken();
            darkenOverlay = false;
        }
    }
    void Darken()
    {
    }
    public void CallLighten()
    {
        Lighten();
    }
    void Lighten()
    {
    }
}
