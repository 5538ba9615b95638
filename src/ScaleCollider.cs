/*
 * Switches a capsule collider between a radius of 3 and a radius of 0.5, based on mouse presses
 * and the shared EnableCollider.disableCol flag.
 */
using UnityEngine;

public class ScaleCollider : MonoBehaviour {


CapsuleCollider capsuleCollider;

	// Use this for initialization
	void Start () {

		capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
		capsuleCollider.height = 2.0f;
		capsuleCollider.radius = 3.0f;

	}
	
	// Update is called once per frame
	void Update () {

	        // A set flag or any mouse press narrows the radius to 0.5. If the flag is set and the
	        // button is released in the same frame, the later check wins and sets the radius back
	        // to 3.
	        if (EnableCollider.disableCol || Input.GetMouseButtonDown(0))
	        {
	            capsuleCollider.height = 2f;
	            capsuleCollider.radius = 0.5f;

	        }

	        if (EnableCollider.disableCol && Input.GetMouseButtonUp(0))
	        {
	        
	            capsuleCollider.height = 2f;
	            capsuleCollider.radius = 3f;

	        }

		
	}
}
