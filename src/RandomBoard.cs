using UnityEngine;

public class RandomBoard : MonoBehaviour {

public GameObject[] allChildren;


/// <summary>
/// Static, so the previous pick survives scene reloads and the same board is rerolled unless it is
/// the only one. It starts at no board, so any board can come first.
/// </summary>
static int lastLevel = -1;
int rdm;

// Use this for initialization
void Start () {
Randomize();
}

void Randomize () {

// An empty array yields 0 here and nothing is activated.
rdm = Random.Range(0,allChildren.Length);

Activate();

}

void Activate(){

if(rdm == lastLevel && allChildren.Length > 1)
	Randomize();

else{
	for(int i = 0; i < allChildren.Length; i++){

		if(i == rdm){
			allChildren[i].SetActive(true);
		}
	}
}

		lastLevel = rdm;

}

}
