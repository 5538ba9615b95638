/*
 * Moves this object toward target at speed units per second, starting wait seconds after it
 * starts. The static fallen flag is shared by every FallingStar, so once any one reaches its
 * target, all of them stop moving.
 */
using UnityEngine;
using System.Collections;

public class FallingStar : MonoBehaviour
{
    public Transform target;
    public float speed;
    static bool fallen;
    bool fall;
    public float wait = 1f;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(Wait());
    }

    // Update is called once per frame
    void Update()
    {
        if (fall && !fallen)
        {
            float step = speed * Time.deltaTime; // calculate distance to move
            transform.position = Vector3.MoveTowards(transform.position, target.position, step);
        }

        if (transform.position == target.position)
        {
            fallen = true;
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(wait);
        fall = true;
    }
}
