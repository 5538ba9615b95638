/*
 * Turns a button's image white on hover and keeps it white once clicked; leaving restores the
 * starting colour only until the first click. Start also writes fixed label text into the button
 * and its Discount and Price children.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;

public class buttonHighlighter : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {	
	public Image theImage;
	bool clicked;
	Color OGColor,OGColor2;
	Color ImageColor;
	public bool enableEnter=true;

	void Start() {
		ImageColor=theImage.GetComponent<Image>().color;
		GetComponent<Button>().onClick.AddListener(TaskOnClick);
		clicked=false;
		transform.FindChild("Discount").gameObject.GetComponent<Text>().text="50%折扣";
		transform.FindChild("Price").gameObject.GetComponent<Text>().text="购买";
		gameObject.GetComponentInChildren<Text>().text="购买";
	}
	
	void TaskOnClick() {
		clicked=true;
		theImage.color=Color.white;
	}
	
	public void OnPointerEnter(PointerEventData eventData) {
		if (enableEnter) {
			theImage.color=Color.white;
		}
	}
	
	public void OnPointerExit(PointerEventData eventData) {
		if (enableEnter&&!clicked) {
			theImage.color=ImageColor;
		}
	}
}
