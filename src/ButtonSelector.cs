/*
 * Sets Selected while the mouse pointer is over this object's collider.
 */
using UnityEngine;

public class ButtonSelector : MonoBehaviour
{

    public bool Selected;

    void OnMouseEnter()
    {
        Selected = true;
    }

    void OnMouseExit()
    {
        Selected = false;
    }
}
