/*
 * Turns two labels and an image black on hover or click and restores their cached starting colors
 * when the pointer leaves. Nothing ever clears clicked, so after one click they stay black.
 * Setting enableEnter to false turns off both hover effects, but not the click.
 */
using UnityEngine;
using UnityEngine.UI; 
using UnityEngine.EventSystems; 

public class RestockButton : MonoBehaviour , IPointerEnterHandler, IPointerExitHandler {

public Text theText;
public Text theText2;
public Image theImage;
private bool clicked;
public bool enableEnter = true;
private Color OGColor;
private Color OGColor2;
private Color ImageColor;
private Button yourButton;

// Use this for initialization
void Start () {

// The colors cached here are the only ones OnPointerExit restores.
OGColor = theText.GetComponent<Text>().color;
OGColor2 = theText2.GetComponent<Text>().color;
ImageColor = theImage.GetComponent<Image>().color;

Button btn = GetComponent<Button>();
btn.onClick.AddListener(TaskOnClick);

clicked = false;
	
}
	
void TaskOnClick() {
	clicked = true;
	theText.color = Color.black;
	theText2.color = Color.black;	
	theImage.color = Color.black;
}

        public void OnPointerEnter(PointerEventData eventData) {
            if(enableEnter) {
            	theText.color = Color.black;
            	theText2.color = Color.black;
            	theImage.color = Color.black;
            }
        }

        public void OnPointerExit(PointerEventData eventData) {
            // After a click, exiting keeps the pressed black look.
            if(enableEnter && !clicked) {
            	theText.color = OGColor;
            	theText2.color = OGColor2;
            	theImage.color = ImageColor;
            }
        }
}
