/*
 * Turns on one of six assigned objects based on the loaded scene's name. Index 0 serves Main0,
 * Quick0 and the tutorial scenes, and index n serves Main n and Quick n, up to 5. Any other scene
 * name turns on nothing. Objects are only activated, never deactivated, so the scene must start
 * them inactive.
 */
using UnityEngine;

public class ObjectSwitcher : MonoBehaviour {

public GameObject object0;
public GameObject object1;
public GameObject object2;
public GameObject object3;
public GameObject object4;
public GameObject object5;

// Use this for initialization
void Start () {

  // loadedLevelName is the active scene's name. The tests are separate ifs, but no name appears in
  // two of them, so at most one object is turned on.
  if (Application.loadedLevelName == "Main0" || 
    	Application.loadedLevelName == "Quick0" ||
    	Application.loadedLevelName == "Tutorial" ||
    	Application.loadedLevelName == "Tutorial1" ||
    	Application.loadedLevelName == "Tutorial2" ||
        Application.loadedLevelName == "Tutorial3")
    	{
    		object0.gameObject.SetActive(true);
    	}

    	if (Application.loadedLevelName == "Main1" ||
    	Application.loadedLevelName == "Quick1")
    	{
    		object1.gameObject.SetActive(true);
    	}

    	if (Application.loadedLevelName == "Main2" ||
    	Application.loadedLevelName == "Quick2")
    	{
    		object2.gameObject.SetActive(true);
    	}

    	if (Application.loadedLevelName == "Main3" ||
    	Application.loadedLevelName == "Quick3")
    	{
    		object3.gameObject.SetActive(true);
    	}

    	if (Application.loadedLevelName == "Main4" ||
    	Application.loadedLevelName == "Quick4")
    	{
    		object4.gameObject.SetActive(true);
    	}

    	if (Application.loadedLevelName == "Main5" ||
    	Application.loadedLevelName == "Quick5")
    	{
    		object5.gameObject.SetActive(true);
    	}

}

}
