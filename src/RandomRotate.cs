using UnityEngine;

public class RandomRotate : MonoBehaviour {

// Use this for initialization
void Start () {

	// Tilts by up to 5 degrees either way around x, once at start.
	transform.Rotate(Random.Range(-5f, 5f), 0, 0);
}

}
