/*
 * Highlights an upgrade button's text and image in dark red on hover or click. On pointer exit it
 * restores the colours cached in Start, unless the button has been clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class UpgradeButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public UnityEngine.UI.Text theText;
    public UnityEngine.UI.Image theImage;
    /// <summary>
    /// Original colours, captured in Start before any hover changes them.
    /// </summary>
    private Color OGColor;
    private Color ImageColor;
    private Button yourButton;
    private bool clicked;

    // Use this for initialization
    void Start()
    {
        OGColor = theText.GetComponent<Text>().color;
        ImageColor = theImage.GetComponent<Image>().color;
        Button button = GetComponent<Button>();
        button.onClick.AddListener(TaskOnClick);
        clicked = false;
    }

    void TaskOnClick()
    {
        // Once set, clicked is never cleared here, so the button stays red after the pointer
        // leaves.
        clicked = true;
        theText.color = new Color(0.7f, 0.0f, 0.0f, 1.0f);
        theImage.color = new Color(0.7f, 0.0f, 0.0f, 1.0f);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        theText.color = new Color(0.7f, 0.0f, 0.0f, 1.0f);
        theImage.color = new Color(0.7f, 0.0f, 0.0f, 1.0f);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!clicked)
        {
            theText.color = OGColor;
            theImage.color = ImageColor;
        }
    }
}
