/*
 * Grows an image to 40 times scale over two seconds when the scene starts, then hides this
 * object's Image. The static scaled flag survives scene reloads, so the animation plays only on
 * the first load unless ToScale starts it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class Opening : MonoBehaviour {
	
public Image sprite;
static bool scaled;
private Vector3 originalScale;
private float fadeTimer = 0.1f;

void Awake() {
    originalScale = sprite.transform.localScale;
}

void Start() {

    // Scale waits in scaled time, so a zero time scale left by another scene would stall it.
    Time.timeScale = 1f;

    if(scaled)
    {
        gameObject.GetComponent<Image>().enabled = false;
    }

    if(!scaled)
	{
        gameObject.GetComponent<Image>().enabled = true;
	StartCoroutine(Scale(2f));
	}
	
}

public void ToScale() {
    gameObject.GetComponent<Image>().enabled = true;
	StartCoroutine(Scale(2f));
}

IEnumerator Scale(float time){
    Vector3 endVal = new Vector3(40f, 40f, 1f);
    float currentTime = 0.0f;

    do{
        // Each 0.1-second step advances the lerp. At 1 second, the scale is halfway between the
        // original and 40.
        sprite.transform.localScale = Vector3.Lerp(originalScale, endVal, currentTime/time);
        currentTime += fadeTimer;
        yield return new WaitForSeconds(fadeTimer);
    } while(currentTime <= 2);

    gameObject.GetComponent<Image>().enabled = false;
    scaled = true;
}

}
