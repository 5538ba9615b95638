using UnityEngine;

public class Rotate : MonoBehaviour {
    public int rotateSpeed;

    // Update is called once per frame
    void Update () {
        // The angle comes from elapsed time, so rotateSpeed is in degrees per second.
        transform.eulerAngles = new Vector3(0,0, Time.time*rotateSpeed);
    }
}
