/*
 * Swings an object's y rotation back and forth between its starting angle and half of variation
 * below it, after a random start delay under two seconds.
 */
using UnityEngine;
using System.Collections;

public class Wiggle : MonoBehaviour {

	private Vector3 startRot,endRot;

	public float variation=1;
	public float duration=1;
	private int armstate;
	float timer = 0;

	private bool waiting=false;
	private bool startWave=false;

	// Use this for initialization
	void Start () {
		startRot=new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,transform.eulerAngles.z);
		endRot=new Vector3(transform.eulerAngles.x,transform.eulerAngles.y-variation/2,transform.eulerAngles.z);
		StartCoroutine (Waiter());
	}

	IEnumerator Waiter() {
		int randomWaith=Random.Range(0,2000);
		yield return new WaitForSeconds(randomWaith/1000f);
		startWave=true;
	}	

	// Update is called once per frame
	void Update () {
		if (startWave) {
			// Each half-swing lasts 1.5 times duration: with duration 1, that is 1.5 s out and 1.5
			// s back.
			timer+=Time.deltaTime/1.5f;
			if (timer>duration) {
				armstate=(armstate+1)%2;
				timer=0;
			}
			if (armstate==0) {
				transform.eulerAngles=Vector3.Lerp(startRot,endRot,timer/duration);
			}
			if (armstate==1) {
				transform.eulerAngles=Vector3.Lerp(endRot,startRot,timer/duration);
			}
		}
	}
}
