/*
 * Swaps one heart icon between full and depleted sprites and plays a short scale pulse on each
 * swap.
 */
using UnityEngine;
using System.Collections;

public class Heart : MonoBehaviour
{
    [SerializeField]
    Sprite _full;
    [SerializeField]
    Sprite _depleted;

    Vector2 start;

    void Start()
    {
        // This is the rest scale the pulse returns to, and it matches the 0.5 local scale Hearts
        // gives each heart.
        start = new Vector2(0.5f, 0.5f);
    }

    public void FillHeart()
    {
        GetComponent<UnityEngine.UI.Image>().sprite = _full;
        StartCoroutine(Pulse());
    }

    public void DepleteHeart()
    {
        GetComponent<UnityEngine.UI.Image>().sprite = _depleted;
        StartCoroutine(Pulse());
    }

    IEnumerator Pulse()
    {
        Vector2 startScale = new Vector2(transform.localScale.x, transform.localScale.y);
        float heartbeatSpeed = 2;
        float timesRun = 0;
        // With speed 2 the loop runs about half a second. The sine rises to 1 at 0.25 seconds and
        // falls back to 0, so a heart at scale 0.5 peaks at 0.5 + 0.5 / 5 = 0.6.
        while (timesRun <= 1 / heartbeatSpeed)
        {
            transform.localScale = new Vector3(
                Mathf.Sin(timesRun * Mathf.PI * heartbeatSpeed) * startScale.x / 5f + start.x,
                Mathf.Sin(timesRun * Mathf.PI * heartbeatSpeed) * startScale.y / 5f + start.y);
            timesRun += Time.deltaTime;
            yield return null;
        }
        transform.localScale = start;
    }
}
