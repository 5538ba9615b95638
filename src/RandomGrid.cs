using UnityEngine;

public class RandomGrid : MonoBehaviour {

// Use this for initialization
void Start () {

	// Tilts by up to one degree on each axis, once at start.
	transform.Rotate(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
}

}
