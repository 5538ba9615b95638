/*
 * Shakes the main camera for half a second whenever another script sets the static shake flag;
 * Update starts one Shake coroutine per raised flag and clears the flag.
 */
using UnityEngine;
using System.Collections;

public class ScreenShake : MonoBehaviour
{
	[HideInInspector]
	public static bool shake = false;
 
	void Update()
	{
		if (shake) StartCoroutine(Shake());
		shake = false;
	}
	
	IEnumerator Shake()
    {
        var duration = 0.5f; //length of shake in seconds
        var elapsed = 0f;

        var strength = 0.0075f;
        var original = Camera.main.transform.position;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            var completion = elapsed / duration;
            // The damper stays 1 for the first 75% of the shake, then falls linearly to 0; at
            // completion 0.875, 4*0.875-3 = 0.5 gives half strength.
            var damper = (1f - Mathf.Clamp(4f * completion - 3f, 0f, 1f));

            var offsetX = Random.value * 2f - 1f;
            var offsetY = Random.value * 2f - 1f;
            offsetX *= strength * damper;
            offsetY *= strength * damper;

            Camera.main.transform.localPosition = new Vector3(Camera.main.transform.localPosition.x + offsetX,
                                                              Camera.main.transform.localPosition.y + offsetY,
                                                              Camera.main.transform.localPosition.z);

            yield return null;
        }

        // Restores the position saved at the start, undoing the accumulated offsets.
        Camera.main.transform.position = original;
    }

}
