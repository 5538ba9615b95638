/*
 * The collider starts off and is switched on or off when another script sets the static enableCol
 * or disableCol request.
 */
using UnityEngine;

public class EnableCollider : MonoBehaviour
{
    public static bool enableCol;
    public static bool disableCol;
    private Collider col;

    void Start()
    {
        col = transform.gameObject.GetComponent<Collider>();
        col.enabled = false;
    }
        // Update is called once per frame
    void Update()
    {
        // Whichever instance reads a shared flag first clears it, so only that instance switches.
        // If both flags are set in one frame, the collider ends disabled.
        if (enableCol)
        {
            col.enabled = true;
            enableCol = false;
        }
        if (disableCol)
        {
            col.enabled = false;
            disableCol = false;
        }
    }
}
