using UnityEngine;

public class PCGDestroyer : MonoBehaviour {

// Use this for initialization
void Start () {
	// Removes the generator's whole GameObject, but only if an instance exists.
	if(PCGCellGenerator.Instance != null) 
		Destroy(PCGCellGenerator.Instance.gameObject);
}

}
