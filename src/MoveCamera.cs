/*
 * Places the camera at a fixed position, waits one second, then eases it forward along z toward a
 * nearer target.
 */
using UnityEngine;
using System.Collections;

public class MoveCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
		transform.localPosition = new Vector3(-42.66f, -21.19f, -1.5f);

		StartCoroutine(moveDown());

	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator moveDown() {
		float t = 0.01f;
		
		float timer = 0.0f;
		Vector3 targetPos = new Vector3(-42.66f, -21.19f, -0.325f);

		yield return new WaitForSeconds(1.0f);

		while (transform.localPosition.z < -0.3f)
		{
	    	// The fraction is 0.01 times the elapsed seconds, so the easing speeds up. After 10
	    	// seconds, each frame covers about a tenth of the remaining distance.
	    	transform.localPosition = Vector3.Slerp(transform.localPosition, targetPos, t*timer);
		    timer += Time.deltaTime;

			yield return null;
		}

		yield return null;
	}

}
