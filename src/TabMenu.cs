/*
 * Keeps exactly one tab of a tabbed menu open. SwitchTabs shows the chosen entry's Pane, disables
 * its Tab button and raises its parent to the front. It hides the panes and re-enables the buttons
 * of every other entry, and each enable resets the menu to _beginTab.
 */
using UnityEngine;
using System.Collections.Generic;

public class TabMenu : TransitionEffects
{
    [SerializeField]
    protected List<GameObject> _tabs;
    [SerializeField]
    protected GameObject _beginTab;

    public virtual void SwitchTabs(GameObject pane)
    {
        for (int i = 0; i < _tabs.Count; i++)
        {
            // If pane is not in _tabs, this never matches, and every pane ends up hidden.
            if (_tabs[i].Equals(pane))
            {
                // Moving the parent to last sibling makes Unity UI draw it above its siblings.
                pane.transform.parent.SetAsLastSibling();
                pane.transform.Find("Pane").gameObject.SetActive(true);
                pane.transform.Find("Tab").GetComponent<UnityEngine.UI.Button>().interactable = false;
            }
            else
            {
                _tabs[i].transform.Find("Pane").gameObject.SetActive(false);
                _tabs[i].transform.Find("Tab").GetComponent<UnityEngine.UI.Button>().interactable = true;
            }
        }
    }

    void OnEnable()
    {
        SwitchTabs(_beginTab);
    }
}
