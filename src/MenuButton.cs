/*
 * Turns a UI button's label black while the pointer hovers and for 0.3 seconds after a click, then
 * restores its starting color. Start caches that color and sets a fixed label text chosen by the
 * GameObject's name. TaskOnClick sets the clicked flag, and Wait clears it when the flash ends.
 * While the flag is set, OnPointerExit leaves the label black.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI; 
using UnityEngine.EventSystems; 

public class MenuButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

public Text theText;
private Color OGColor;
private Button yourButton;
private bool clicked;

// Use this for initialization
void Start () {

// theText's color at Start is the only color that Wait and OnPointerExit ever restore.
OGColor = theText.GetComponent<Text>().color;

Button btn = GetComponent<Button>();
btn.onClick.AddListener(TaskOnClick);

clicked = false;

// The GameObject name must match exactly, and unlisted names keep their label. The text changed is
// the first child Text found, which need not be theText.
if(this.gameObject.name == "ResumeButton")
		this.gameObject.GetComponentInChildren<Text>().text = "继续游戏";
	else if(this.gameObject.name == "OptionsButton")
		this.gameObject.GetComponentInChildren<Text>().text = "选项";
    else if(this.gameObject.name == "ScoreButton")

        this.gameObject.GetComponentInChildren<Text>().text = "赏金";

    else if (this.gameObject.name == "StartNewGame")
        this.gameObject.GetComponentInChildren<Text>().text = "重新开始";
	else if(this.gameObject.name == "MainMenu")
		this.gameObject.GetComponentInChildren<Text>().text = "主菜单";
    else if (this.gameObject.name == "RetryButton")
        this.gameObject.GetComponentInChildren<Text>().text = "再来一次";
    else if (this.gameObject.name == "MainMenuButton")
        this.gameObject.GetComponentInChildren<Text>().text = "主菜单";

}


void TaskOnClick() {
	clicked = true;
		theText.color = Color.black;
		StartCoroutine(Wait());
}

/// <summary>
/// Restores the color even if the pointer is still over the button, and clears clicked so later
/// exits restore normally again.
/// </summary>
IEnumerator Wait() {
	yield return new WaitForSeconds(0.3f);
	theText.color = OGColor;
	clicked = false;
}

        public void OnPointerEnter(PointerEventData eventData) {
            theText.color = Color.black;
        }

        public void OnPointerExit(PointerEventData eventData) {
            // During a click flash, exiting leaves the label black until Wait ends.
            if(!clicked) theText.color = OGColor;
        }
}
