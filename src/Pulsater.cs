/*
 * Pulses the object's scale up and back down, snaps it to its starting scale, then rests three
 * seconds before repeating forever.
 */
using UnityEngine;
using System.Collections;

public class Pulsater : MonoBehaviour {

Vector3 start;
public float speed = 2.5f;

void Start(){
	start = gameObject.transform.localScale;
	StartCoroutine(Pulsate());
}

public IEnumerator Pulsate (){

	while(true){

		// Each pulse lasts 1/speed seconds, so 0.4 seconds at the default speed of 2.5. Over that
		// time the sine rises from 0 and falls back to 0.
		for(float i = 0; i <= 1f/speed; i+= Time.deltaTime){

			// The offset is a third of the current scale, not of the start scale, so it compounds
			// within a pulse.
			gameObject.transform.localScale = new Vector3(Mathf.Sin( i * Mathf.PI *speed)*gameObject.transform.localScale.x/3 + start.x,
															Mathf.Sin( i * Mathf.PI *speed)* gameObject.transform.localScale.y/3 + start.y,
															Mathf.Sin( i * Mathf.PI *speed)*gameObject.transform.localScale.z/3 + start.z);
		yield return null;
		}

		// The last frame rarely lands exactly where the sine reaches zero, so the scale is reset
		// here.
		gameObject.transform.localScale = start;
		yield return new WaitForSeconds(3);

		}

	}


}
