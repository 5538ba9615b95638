/*
 * Slides an overview panel in over a darkened level and back out again. Enabling the object puts
 * the cell grid into a menu state that wraps its previous state, then OpenMenu darkens, waits for
 * the darkening flag to clear, and flies the panel to the local origin. Close reverses this:
 * lighten, wait, fly to _outMenuPosition, then deactivate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OverviewGUI : TransitionEffects
{
    bool opening;
    bool closing;
    bool _darken;
    bool _lighten;
    int index;

    [SerializeField] GameObject _buttonParent;

    [SerializeField] Vector2 _inMenuPositions;

    Vector2 _originPositions;

    [SerializeField] Vector2 _outMenuPosition;


    void OnEnable()
    {
        // disable cellgrid background
        CellGrid.Instance.CellGridState = new CellGridStateMenu(CellGrid.Instance,CellGrid.Instance.CellGridState);
        
        // activate background
        gameObject.SetActive(true);
        
        StartCoroutine(OpenMenu());
    }

    public void Close()
    {
        StartCoroutine(CloseMenu());
    }

    public IEnumerator OpenMenu()
    {
        CallLevelDarken(0.75f, 0.1f);
        yield return new WaitUntil(NotBusyDarkening);
        // Starts from wherever the panel sits now, so a panel left at _outMenuPosition by
        // CloseMenu flies back to the origin.
        yield return StartCoroutine(FlyIn(transform.localPosition, Vector2.zero,transform, 10f));
        yield return null;
    }

    bool NotBusyDarkening()
    {
        return !BusyDarkeningPart;
    }
    bool NotFlyingIn()
    {
        return !BusyFlyingIn;
    }
    bool NotBusyLightening()
    {
        return !BusyLighteningPart;
    }

    public IEnumerator CloseMenu()
    {
        CallLevelLighten(0, 4);
        yield return new WaitUntil(NotBusyLightening);
        yield return StartCoroutine(FlyIn(transform.localPosition, _outMenuPosition, transform, 10f));
        gameObject.SetActive(false);
        yield return null;
    }
    
}
