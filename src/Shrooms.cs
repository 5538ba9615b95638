/*
 * Rocks an object between its starting rotation and one tilted by half of variation on x and z,
 * with each leg taking duration seconds. Motion only begins after a random start delay, so each
 * instance starts at its own time.
 */
using UnityEngine;
using System.Collections;

public class Shrooms : MonoBehaviour
{
    Vector3 startRot;
    Vector3 endRot;
    int armstate;
    float timer = 0.0f;
    bool waiting = false;
    bool startWave = false;
    public float variation = 1.0f;
    public float duration = 1.0f;
	// Use this for initialization
	void Start ()
	{
	    startRot = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);
	    endRot = new Vector3(transform.eulerAngles.x - variation / 2.0f, transform.eulerAngles.y, transform.eulerAngles.z - variation / 2.0f);
        StartCoroutine(Waiter());
	}

    IEnumerator Waiter()
    {
        // Random.Range with ints excludes the maximum, so the delay runs from 0 to 1.999 seconds.
        int rand = Random.Range(0, 2000);
        yield return new WaitForSeconds(rand / 1000f);
        startWave = true;
    }
	// Update is called once per frame
	void Update () {
        if (startWave)
        {
            timer += Time.deltaTime;
            if (timer > duration)
            {
                // armstate flips between 0 (start to tilted) and 1 (tilted back) each time timer
                // passes duration.
                armstate = (armstate + 1) % 2;
                timer = 0.0f;
            }
            if (armstate == 0)
            {
                transform.eulerAngles = Vector3.Lerp(startRot, endRot, timer / duration);
            }
            if (armstate == 1)
            {
                transform.eulerAngles = Vector3.Lerp(endRot, startRot, timer / duration);
            }
        }
    }
}
