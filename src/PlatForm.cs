/*
 * Destroys any object that collides with this one, whether on entering, staying in or leaving
 * contact.
 */
using UnityEngine;

public class PlatForm : MonoBehaviour {



void OnCollisionExit(Collision collisionInfo){

	Destroy(collisionInfo.gameObject);

}

void OnCollisionStay(Collision collisionInfo){

        Destroy(collisionInfo.gameObject);
   

}

void OnCollisionEnter(Collision collisionInfo){

       Destroy(collisionInfo.gameObject);

}


}
