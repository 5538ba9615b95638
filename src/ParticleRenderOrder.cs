/*
 * Copies renderOrder into the particle system's renderer sorting order at Start, in play mode and
 * in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleRenderOrder : MonoBehaviour {
public int renderOrder;

	// Use this for initialization
	void Start () {
		gameObject.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = renderOrder;
	}
	
}
