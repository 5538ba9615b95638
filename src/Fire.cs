using UnityEngine;

public class Fire : MonoBehaviour
{
    /// <summary>
    /// Each Fire instance advances its own pulse every frame.
    /// </summary>
    private float t = 0f;

    public float minimum = .015f;    // A local minimum that this object will scale by.
    public float maximum = .016f;    // The starting local scale of this object.

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        transform.localScale = new Vector3(Mathf.Lerp(minimum, maximum, t), Mathf.Lerp(minimum, maximum, t), 0);
        // At 10 per second one sweep takes about 0.1 s, then swapping the bounds reverses the
        // pulse.
        t += 10f * Time.deltaTime;
        if (t > 1f)
        {
            float temp = maximum;
            maximum = minimum;
            minimum = temp;
            t = 0f;
        }
    }
}
