/*
 * Destroys this bullet when it enters, stays in or leaves any trigger whose object is not tagged
 * "Bullet", so bullets pass through one another but stop on anything else.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	void OnTriggerEnter (Collider collisionInfo)
    {
        if (collisionInfo.gameObject.tag != "Bullet")
        {
            Destroy(this.gameObject);
        }
    }

    void OnTriggerStay(Collider collisionInfo)
    {
        if (collisionInfo.gameObject.tag != "Bullet")
        {
            Destroy(this.gameObject);
        }
    }

    void OnTriggerExit(Collider collisionInfo)
    {
        if (collisionInfo.gameObject.tag != "Bullet")
        {
            Destroy(this.gameObject);
        }
    }
}
