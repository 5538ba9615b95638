/*
 * Tints the exit sprite according to the loaded level and makes it pulse in size.
 */
using UnityEngine;

// this script highlights the exit
public class highlightExit : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		GlowMaterial.clear = false;
		SpriteRenderer temp=gameObject.GetComponent<SpriteRenderer>();
		// Each level group gets its own translucent tint, all at alpha 0.3; a level in no group
		// keeps the sprite's own colour.
		if (Application.loadedLevelName == "Main0" || Application.loadedLevelName == "Quick0" || Application.loadedLevelName == "Tutorial" || Application.loadedLevelName == "Tutorial1" || Application.loadedLevelName == "Tutorial2" || Application.loadedLevelName == "Tutorial3") {
			temp.color=new Color(0.4f,0.3f,0.1f,0.3f);
		}
		if (Application.loadedLevelName == "Main1" || Application.loadedLevelName == "Quick1") {
			temp.color=new Color(0.45f,0.2f,0.1f,0.3f);
		}
		
		
		if (Application.loadedLevelName == "Main2" || Application.loadedLevelName == "Quick2") {
			temp.color=new Color(0.2f,0.3f,0.2f,0.3f);
		}
		
		
		if (Application.loadedLevelName == "Main3" || Application.loadedLevelName == "Quick3") {
			temp.color=new Color(0.3f,0.1f,0.2f,0.3f);
		}
		
		
		if (Application.loadedLevelName == "Main4" || Application.loadedLevelName == "Quick4") {
			temp.color=new Color(0.1f,0.2f,0.3f,0.3f);
		}
		
		
		if (Application.loadedLevelName == "Main5" || Application.loadedLevelName == "Quick5") {
			temp.color=new Color(0.3f,0.1f,0.1f,0.3f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// PingPong runs from 0 to 0.025 and back, so the scale swings between 0.15 and 0.175,
		// taking 0.625 s each way because time is divided by 25.
		transform.localScale = new Vector3(0.15f + Mathf.PingPong(Time.time / 25, 0.025f), 0.15f + Mathf.PingPong(Time.time / 25, 0.025f), 1.0f);
	}
}
