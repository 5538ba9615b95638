/*
 * Swings the object's yaw sinusoidally by amplitude degrees, ignoring time scale.
 */
using UnityEngine;

public class SimpleWave : MonoBehaviour
{
	public float speed = 1f;
	public float amplitude = 2f;
	
	void  Update ()
	{
		transform.rotation = Quaternion.Euler (0f, Mathf.Sin (Time.realtimeSinceStartup * speed) * amplitude, 0f);
	}
}
