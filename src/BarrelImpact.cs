/*
 * Spawns the Impact prefab at ImpactPos, unrotated, and destroys any collider tagged "Bullet" that
 * touches this object's trigger. All three callbacks run the same two steps, so a bullet is
 * handled when it enters, stays in or leaves the trigger.
 */
using UnityEngine;

public class BarrelImpact : MonoBehaviour {

    public GameObject Impact;
    public Transform ImpactPos;

    void OnTriggerExit(Collider collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "Bullet")
        {
            Instantiate(Impact, ImpactPos.position, Quaternion.identity);
            Destroy(collisionInfo.gameObject);
        }
    }

    void OnTriggerStay(Collider collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "Bullet")
        {
            Instantiate(Impact, ImpactPos.position, Quaternion.identity);
            Destroy(collisionInfo.gameObject);
        }
    }

    void OnTriggerEnter(Collider collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "Bullet")
        {
            Instantiate(Impact, ImpactPos.position, Quaternion.identity);
            Destroy(collisionInfo.gameObject);
        }
    }
}
