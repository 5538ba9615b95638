/*
 * Wakes this object's Rigidbody at each physics step whenever it has gone to sleep, so it keeps
 * being simulated while at rest.
 */
using UnityEngine;

public class DontSleep : MonoBehaviour
{
    void FixedUpdate()
    {
        if (gameObject.GetComponent<Rigidbody>().IsSleeping())
        {
            gameObject.GetComponent<Rigidbody>().WakeUp();
        }
    }
}
