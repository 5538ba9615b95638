/*
 * Keeps this object tracking Target on the chosen axes, either snapping to it each frame or
 * stepping toward it. It can then clamp the result into a box. The target can be given as a
 * Transform or looked up once by name. In that case the object is centred on the target's x and
 * the current gap is stored as the offset. Target must be set before the first Update, because
 * both modes read Target.position.
 */
using UnityEngine;

public class Follow : MonoBehaviour {

    public Transform Target;
    [Tooltip("Leave empty if you put a target object in the transform above")]
    public string TargetString;
    public float FollowSpeed;
    public FollowMode Mode;
    [Header("Follow axis")]
    public bool x;
    public bool y;
    public bool z;

    Vector3 _offSet;

    [Header("Constraints")]
    public bool UseContstraints;
    public Vector3 UpperLeftPoint;
    public Vector3 LowerRightPoint;

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
        // The lookup runs only once, because TargetString is cleared right after. The object is
        // centred on x before UpdateOffset, so the stored x offset is 0 and the y and z gaps are
        // kept.
        if (!string.IsNullOrEmpty(TargetString))
        {
            Target = GameObject.Find(TargetString).transform;
            TargetString = null;
            CenterTarget(true, false, false);
            UpdateOffset();
        }

        if (Mode.Equals(FollowMode.instant))
        {
            Vector3 newPos = transform.position;
            if(x)
                newPos.x = Target.position.x + _offSet.x;
            if (y)
                newPos.y = Target.position.y + _offSet.y;
            if (z)
                newPos.z = Target.position.z + _offSet.z;

            transform.position = newPos;
        } else
        {
            Vector3 newPos = transform.position;
            if (x)
                newPos.x = Target.position.x + _offSet.x;
            if (y)
                newPos.y = Target.position.y + _offSet.y;
            if (z)
                newPos.z = Target.position.z + _offSet.z;

            // The step is FollowSpeed / 1000 per frame and is not scaled by frame time. For
            // example, FollowSpeed 50 moves at most 0.05 units each frame, so the speed depends on
            // the frame rate.
            transform.position = Vector3.MoveTowards(transform.position, newPos, FollowSpeed / 1000);
        }

        if (UseContstraints)
        {
            // UpperLeftPoint gives the lower bound of each axis and LowerRightPoint the upper
            // bound. Clamping runs after either follow mode.
            transform.position = new Vector3(
            Mathf.Clamp(transform.position.x, UpperLeftPoint.x, LowerRightPoint.x),
            Mathf.Clamp(transform.position.y, UpperLeftPoint.y, LowerRightPoint.y),
            Mathf.Clamp(transform.position.z, UpperLeftPoint.z, LowerRightPoint.z));
        }
    }

    /// <summary>
    /// Until this is called, _offSet stays zero and the object lands exactly on the target on the
    /// followed axes.
    /// </summary>
    public void UpdateOffset()
    {
        _offSet = transform.position - Target.transform.position;
    }

    public void CenterTarget(bool x, bool y, bool z)
    {
        Vector3 newPos = transform.position;
        if (x)
            newPos.x = Target.position.x;
        if (y)
            newPos.y = Target.position.y;
        if (z)
            newPos.z = Target.position.z;

        transform.position = newPos;
    }

    public enum FollowMode
    {
        instant = 0,
        slow = 1
    }
}
