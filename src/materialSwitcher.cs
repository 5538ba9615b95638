/*
 * Picks this renderer's material from the loaded level's name. Main and Quick levels numbered 0 to
 * 5 use the material with the same number, and the tutorial levels share material0.
 */
using UnityEngine;

public class materialSwitcher : MonoBehaviour {

	public Material material0;
	public Material material1;
	public Material material2;
	public Material material3;
	public Material material4;
	public Material material5;
	
	// Use this for initialization
	void Start () {
		Renderer rend=GetComponent<Renderer>();
		// A level matching none of these names keeps the renderer's current material; the name
		// groups don't overlap, so at most one assignment runs.
		if (Application.loadedLevelName == "Main0" || Application.loadedLevelName == "Quick0" || Application.loadedLevelName == "Tutorial" || Application.loadedLevelName == "Tutorial1" || Application.loadedLevelName == "Tutorial2" || Application.loadedLevelName == "Tutorial3") {
			rend.material=material0;
		}
		if (Application.loadedLevelName == "Main1" || Application.loadedLevelName == "Quick1") {
			rend.material=material1;
		}
		
		
		if (Application.loadedLevelName == "Main2" || Application.loadedLevelName == "Quick2") {
			rend.material=material2;
		}
		
		
		if (Application.loadedLevelName == "Main3" || Application.loadedLevelName == "Quick3") {
			rend.material=material3;
		}
		
		
		if (Application.loadedLevelName == "Main4" || Application.loadedLevelName == "Quick4") {
			rend.material=material4;
		}
		
		
		if (Application.loadedLevelName == "Main5" || Application.loadedLevelName == "Quick5") {
			rend.material=material5;
		}
	}
}
