/*
 * Gives a UI button red text on hover and a short red flash on click, then restores the colour
 * read at Start. At Start, labels reading Yes or No are replaced with fixed other text.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
#pragma warning disable CS0618

public class ConfirmButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Text theText;
    private Color OGColor;
    private Button yourButton;
    /// <summary>
    /// This is set for the 0.3 s after a click, so moving the pointer off the button does not cut
    /// the flash short.
    /// </summary>
    private bool clicked;

    private void Start()
    {
        OGColor = this.theText.GetComponent<Text>().color;
        Button b = this.gameObject.GetComponent<Button>();
        b.onClick.AddListener(TaskOnClick);
        clicked = false;

        // This checks the first child Text, which need not be the same object as theText.
        if (this.gameObject.GetComponentInChildren<Text>().text == "Yes")
        {
            this.gameObject.GetComponentInChildren<Text>().text = "好的";
        }

        if (this.gameObject.GetComponentInChildren<Text>().text == "No")
        {
            this.gameObject.GetComponentInChildren<Text>().text = "不用";
        }
    }

    void TaskOnClick()
    {
        clicked = true;
        theText.color = new Color(0.7f, 0f, 0f, 1f);
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
{
    yield return new WaitForSeconds(0.3f);
    theText.color = OGColor;
    clicked = false;
}

    //Do this when the cursor enters the rect area of this selectable UI object.
    public void OnPointerEnter(PointerEventData eventData)
    {
        theText.color = new Color(0.7f, 0f, 0f, 1f);
    }

    //Do this when the cursor exits the rect area of this selectable UI object.
    public void OnPointerExit(PointerEventData eventData)
    {
        if (clicked == false)
        {
            theText.color = OGColor;
        }
    }
}
