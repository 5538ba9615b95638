/*
 * Swings the object's x rotation sinusoidally by amplitude degrees, ignoring time scale.
 */
using UnityEngine;

public class SimpleWave2 : MonoBehaviour
{
	public float speed = 1f;
	public float amplitude = 2f;
	
	void  Update ()
	{
		transform.rotation = Quaternion.Euler (Mathf.Sin (Time.realtimeSinceStartup * speed)* amplitude, 0f, 0);
	}
}
