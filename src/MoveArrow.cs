using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class MoveArrow : MonoBehaviour {

	/// <summary>
	/// Static, so it is shared by every arrow; each Start resets it to false, and the arrow fades in
	/// once a tutorial step sets it.
	/// </summary>
	public static bool showArrow;
	private Image sprite;
	private float fadeTimer = 0.25f;

	void Start () {

		showArrow = false;

		sprite = GetComponent<Image>();

		StartCoroutine(Wait());
		
	}
	void Update () {
		
		if(showArrow) {
			// While shown, x moves 50 units per frame and y bobs between -87.5 and -67.5, one full
			// cycle every 2 s.
			transform.localPosition = new Vector3(transform.localPosition.x + 50f, -87.5f + Mathf.PingPong(Time.time*20,20), transform.localPosition.z);
		}
	}

	IEnumerator Wait() {
		yield return new WaitUntil(() => showArrow);
		if(showArrow) {
			yield return new WaitForSeconds(3.0f);
			StartCoroutine(FadeIn());
		}
		yield return null;
	}

	IEnumerator FadeIn() {
		float timer = 0;

		while(timer < fadeTimer) {
			float transparency = !timer.Equals(0) ? timer/fadeTimer : 0;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, transparency);
			timer += Time.deltaTime;
			yield return null;
		}
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1);
	}

}
