/*
 * Rocks the object by driving its X and Y tilt with one shared sine wave while Z stays at 80
 * degrees.
 */
using UnityEngine;

public class Buoyancy : MonoBehaviour {

    public float speed = 2f;
    public float amplitude = 2f;

    void Update()
    {
        // Unscaled real time keeps it rocking even when timeScale is 0. With amplitude 2, X swings
        // from -2 to 2 and Y from -5 to -1.
        transform.rotation = Quaternion.Euler(Mathf.Sin(Time.realtimeSinceStartup * speed) * amplitude, -3 + Mathf.Sin(Time.realtimeSinceStartup * speed) * amplitude, 80);
    }
}
