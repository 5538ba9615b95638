using UnityEngine;

public class RotateRays : MonoBehaviour {

// Use this for initialization
	void Start () {
	// The integer range gives a whole-degree start angle from 0 to 359.
	transform.Rotate(0, 0, Random.Range(0, 360));
	
		
	}
	
	// Update is called once per frame
	void Update () {
		// Speed is re-rolled every frame between 22 and 49 degrees per second.
		transform.Rotate(0, 0, Time.deltaTime*Random.Range(22,50));
	}

}
