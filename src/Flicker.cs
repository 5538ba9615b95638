using UnityEngine;

public class Flicker : MonoBehaviour
{

    public float originalRange;         // This light's original range.
    public float duration = 3f;         // How long for it to scale from the local minimum to maximum.
    public Light lt;

    // Use this for initialization
    void Start()
    {
        lt = GetComponent<Light>();
        originalRange = lt.range;
    }

    // Update is called once per frame
    void Update()
    {
        float phi = Mathf.PingPong (Time.time, duration);
        // PingPong stays in [0, duration], so phi runs from 1 to 2 and the range swings between
        // one and two times the original.
        phi = phi / duration + 1f;
        lt.range = originalRange * phi;
    }
}
