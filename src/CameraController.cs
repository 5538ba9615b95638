/*
 * Moves a camera between two fixed views, top-down and birds-eye, and keeps it tracking a unit on
 * a cell grid. Each frame, Update calls Follow unless the grid's screen transition is darkening or
 * lightening. Follow adds the offset from CalculateOffset to the current view's base position,
 * then either snaps there or steps toward it. CallCameraAnimation blends position and rotation to
 * the other view over a given time, and it only switches CamMode once the blend ends.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class CameraController : MonoBehaviour
{
    [Header("Following")]
    public bool ActivateFollow;
    /// <summary>
    /// When left empty, this is found by name from TargetString on the first CalculateOffset call.
    /// The object must carry a Unit whose Cell gives the grid coordinates used for the offset.
    /// </summary>
    public Transform Target;
    [Tooltip("Leave empty if you put a target object in the transform above")]
    public string TargetString;
    /// <summary>
    /// Slow mode divides this by 5000 to get the distance moved per frame, with no frame-time
    /// scaling. For example, 50 gives 0.01 units each frame.
    /// </summary>
    public float FollowSpeed;
    public FollowMode Mode;
    [Header("Constraints")]
    public bool UseContstraints;

    [Header("Top Down")]
    public Vector3 UpperLeftPointTop;
    public Vector3 LowerRightPointTop;

    [Header("Birds Eye")]
    public Vector3 UpperLeftPointBird;
    public Vector3 LowerRightPointBird;

    [Space(10f)]
    [Header("CamAnimations")]
    public Vector3 StartPosBird;

    [Space(10f)]
    [Header("CamAnimations")]
    public Vector3 StartPosTop;

    public KeyCode SwitchView;

    // cached variables
    public Vector3 CamBirdsEyePos;
    /// <summary>
    /// These are the base local positions and rotations for each view; CalculateOffset's result is
    /// added to the position. CamBirdsEyeRot is overwritten at the start of every animation.
    /// </summary>
    public Vector3 CamBirdsEyeRot;
    public Vector3 CamTopDownPos;
    public Vector3 CamTopDownRot;
    /// <summary>
    /// This is the transform that CallCameraAnimation blends, while Follow and Awake move this
    /// component's own transform.
    /// </summary>
    public Transform Cam;

    /// <summary>
    /// The current view chooses Awake's start position, the base position and offset scale used in
    /// Follow and CalculateOffset, and the direction of CallCameraAnimation.
    /// </summary>
    public CameraMode CamMode;
    public float MinDistanceFromHero;

    bool _onTouch;
    float rotated = 0;

    Vector3 _startPostion;
    private static CameraController _instance;

    public enum FollowMode
    {
        instant,        
        slow,
    }

    public enum CameraMode
    {
        TopDown,
        BirdsEye
    }

    private bool _allowRotation = true;

    private void Awake()
    {
        // These are the same angles CameraAnimation writes into CamBirdsEyeRot, so the camera
        // starts with the birds-eye rotation whatever CamMode is.
        transform.localEulerAngles = new Vector3(-35.0186f, -38.4765f, 58.5f);

        switch (CamMode)
        {
            case CameraMode.BirdsEye:
                transform.localPosition = StartPosBird;
                break;
            case CameraMode.TopDown:
                transform.localPosition = StartPosTop;
                break;
        }
    }

    public void CallCameraAnimation(float speed)
    {
        bool birdsEye = false;

        // The animation targets the opposite view: from TopDown it goes to birds-eye, and
        // otherwise to top-down.
        if (CamMode.Equals(CameraMode.TopDown))
        {
            birdsEye = true;
        }

        StartCoroutine(CameraAnimation(Cam, birdsEye, speed));
    }

    public static CameraController Instance  //make a singleton! instance of itself, makes a static 
    {
        get
        {
            if (_instance == null)
            {
                // The component is looked up once by object name and then cached, so the object
                // named Main Camera must carry it.
                _instance = GameObject.Find("Main Camera").GetComponent<CameraController>();
            }

            return _instance;
        }
    }

    private Vector3 ShortestRotation(Vector3 currentEuler, Vector3 targetEuler)
    {
        // DeltaAngle gives each axis's signed difference within -180..180. For example, from 350
        // to 10 degrees the change is +20 rather than -340, so the camera turns the short way.
        return new Vector3(Mathf.DeltaAngle(currentEuler.x, targetEuler.x), Mathf.DeltaAngle(currentEuler.y, targetEuler.y), Mathf.DeltaAngle(currentEuler.z, targetEuler.z));
    }

    IEnumerator CameraAnimation(Transform current, bool birdsEye, float duration) //animation
    {
        Vector3 initialPos = current.localPosition;
        Vector3 initialRot = current.eulerAngles;
        float elapsedTime = 0f;

        CamBirdsEyeRot = new Vector3(-35.0186f, -38.4765f, 58.5f);

        if (birdsEye)
        {
            // The move is stored as a change from the start, and each frame applies the fraction
            // elapsedTime/duration of it. With duration 2, a quarter of the move is applied at 0.5
            // s.
            Vector3 targetPosition = CamBirdsEyePos + CalculateOffset() - initialPos;
            Vector3 targetRotation = ShortestRotation(initialRot, CamBirdsEyeRot);
            // The last frame can have elapsedTime just below duration, so the pose is set onto
            // the goal after the loop.
            while (elapsedTime <= duration)
            {
                current.localPosition = initialPos + (elapsedTime / duration) * targetPosition;
                current.eulerAngles = initialRot + (elapsedTime / duration) * targetRotation;
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            current.localPosition = initialPos + targetPosition;
            current.eulerAngles = initialRot + targetRotation;
            // CamMode is set only after the blend, so Follow and CalculateOffset keep using the
            // old view while it runs.
            CamMode = CameraMode.BirdsEye;
            yield break; //go out of corutine when the duration time has passed
        }

        Vector3 topDownPosition = CamTopDownPos + CalculateOffset() - initialPos;
        Vector3 topDownRotation = ShortestRotation(initialRot, CamTopDownRot);
        while (elapsedTime <= duration)
        {
            current.localPosition = initialPos + (elapsedTime / duration) * topDownPosition;
            current.eulerAngles = initialRot + (elapsedTime / duration) * topDownRotation;
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        current.localPosition = initialPos + topDownPosition;
        current.eulerAngles = initialRot + topDownRotation;
        CamMode = CameraMode.TopDown;
        yield break;
    }

    private bool BusyTransitioning()
    {
        // Returns true while the grid's screen transition is fading in either direction, which
        // makes Update skip following.
        if(CellGrid.Instance._transition.BusyDarkening == true || CellGrid.Instance._transition.BusyLightening == true)
        {
            return true;
        }

        return false;
    }

    void Update()
    {
        if (ActivateFollow && !BusyTransitioning())
        {
            Follow(FollowSpeed);
        }
    }

    /// <summary>
    /// Returns, in radians, the arctangent of the c-to-b distance over the a-to-c distance.
    /// </summary>
    private float CalculateAngle(Vector3 a, Vector3 b, Vector3 c) 
    {
        //c = apex location
        //The distance between the apex and the origin
        float x = Vector3.Distance(c, b);

        //The distance between the apex and the target
        float y = Vector3.Distance(a, c);

        //the arctangent 
        return Mathf.Atan(x / y);
    }

    public void Follow(float speed)        
    {
        Vector3 TargetPos;

        if (CamMode.Equals(CameraMode.TopDown))
        {
            TargetPos = CamTopDownPos + CalculateOffset();
        }
        else
        {
            TargetPos = CamBirdsEyePos + CalculateOffset();
        }

        
        if (Mode.Equals(FollowMode.instant))
        {
            transform.localPosition = TargetPos;
        }
        else
        {
            // MoveTowards never overshoots, so the camera settles exactly on TargetPos.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, TargetPos, FollowSpeed / 5000);
        }
    }

    // calulates where the camera will go by pragmatically walking through a series of checks of the unitsoffset and amount of tiles on the grid
    public Vector3 CalculateOffset()        
    {
        Vector3 offSetPos = Vector3.zero;

        if(Target == null)
        {
            Target = GameObject.Find(TargetString).transform;
        }

        if (CamMode.Equals(CameraMode.TopDown))
        {
            // In top-down, x is 0.1 times the unit's column distance from the grid middle divided
            // by half the width, and y is the same for rows and height. z stays 0.
            offSetPos = new Vector3(0.1f * ((Target.GetComponent<Unit>().Cell.OffsetCoord.x - CellGrid.Instance.GridWidth / 2) / (CellGrid.Instance.GridWidth / 2)), 0.1f * ((Target.GetComponent<Unit>().Cell.OffsetCoord.y - CellGrid.Instance.GridHeight / 2) / (CellGrid.Instance.GridHeight / 2)));
        }
        else
        {
            // Birds-eye uses the same x term but halves the y scale to 0.05.
            offSetPos = new Vector3(0.1f * ((Target.GetComponent<Unit>().Cell.OffsetCoord.x - CellGrid.Instance.GridWidth / 2) / (CellGrid.Instance.GridWidth / 2)), 0.05f * ((Target.GetComponent<Unit>().Cell.OffsetCoord.y - CellGrid.Instance.GridHeight / 2) / (CellGrid.Instance.GridHeight / 2)));
        }

        return offSetPos;
    }

    /// <summary>
    /// Copies only the selected world axes of Target's position onto the camera and leaves the
    /// other axes as they were; no view offset is added.
    /// </summary>
    public void CenterTarget(bool x, bool y, bool z)    //center the camera on x, y or target
    {
        //make new position vec
        Vector3 NewPosition = transform.position;

        //check if main is the same as camera's x val
        if (x)
        {
            NewPosition.x = Target.position.x;
        }
        //check if main is the same's y val
        if (y)
        {
            NewPosition.y = Target.position.y;
        }
        //check if main is the same's z val
        if (z)
        {
            NewPosition.z = Target.position.z;
        }

        //transform new pos
        transform.position = NewPosition;
    }
}
