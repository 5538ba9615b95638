/*
 * Shows progress along a chain of map points p0 to p10, driven by the saved PlayerPrefs integer
 * "LandCounter". Other code raises the static flags, and Update acts on each one once and then
 * clears it. moveMarker animates Marker from the current point to the next, mainDarken places it
 * without animation, lightenMarker fades the child markers out, darkenMarker places them and fades
 * them in, and darkenPlayer hides Marker when the counter is 0. For a counter N from 1 to 9, the
 * first child of each of p1 to pN is switched on. The coroutines share startPos, endPos and speed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MoveMarker : MonoBehaviour
{
    /// <summary>
    /// UI object carrying an Image; it is moved between the points and faded, and its Image is
    /// fetched again on each use.
    /// </summary>
    public GameObject Marker;

    /// <summary>
    /// Path points in order. p1 to p9 must each have a first child holding an Image, and p10 is
    /// only ever used as a move target.
    /// </summary>
    public GameObject p0;
    public GameObject p1;
    public GameObject p2;
    public GameObject p3;
    public GameObject p4;
    public GameObject p5;
    public GameObject p6;
    public GameObject p7;
    public GameObject p8;
    public GameObject p9;
    public GameObject p10;

    private GameObject m0;
    private GameObject m1;
    private GameObject m2;
    private GameObject m3;
    private GameObject m4;
    private GameObject m5;
    private GameObject m6;
    private GameObject m7;
    private GameObject m8;
    private GameObject m9;

    private Image mImage0;
    private Image mImage1;
    private Image mImage2;
    private Image mImage3;
    private Image mImage4;
    private Image mImage5;
    private Image mImage6;
    private Image mImage7;
    private Image mImage8;
    private Image mImage9;

    /// <summary>
    /// Static, so any script can raise them without a reference. Update clears each one after
    /// acting on it, so each request fires once.
    /// </summary>
    public static bool moveMarker;
    public static bool mainDarken;
    public static bool lightenMarker;
    public static bool darkenMarker;
    public static bool darkenPlayer;

    /// <summary>
    /// Set by SetMarker or CallMoving and read every frame by movingMarker.
    /// </summary>
    private Vector3 startPos;
    private Vector3 endPos;
    /// <summary>
    /// Fade rate: the Lerp fraction grows by 0.5 per second, so a full fade takes 2 seconds, or 1
    /// second in DarkenPlayer, which doubles it.
    /// </summary>
    private float speed = 0.5f;

    // Use this for initialization
    void Start()
    {
        // GetChild(0) throws if a point has no children, so each point's marker must be its first
        // child.
        m1 = p1.transform.GetChild(0).gameObject;
        m2 = p2.transform.GetChild(0).gameObject;
        m3 = p3.transform.GetChild(0).gameObject;
        m4 = p4.transform.GetChild(0).gameObject;
        m5 = p5.transform.GetChild(0).gameObject;
        m6 = p6.transform.GetChild(0).gameObject;
        m7 = p7.transform.GetChild(0).gameObject;
        m8 = p8.transform.GetChild(0).gameObject;
        m9 = p9.transform.GetChild(0).gameObject;

        mImage1 = m1.GetComponent<Image>();
        mImage2 = m2.GetComponent<Image>();
        mImage3 = m3.GetComponent<Image>();
        mImage4 = m4.GetComponent<Image>();
        mImage5 = m5.GetComponent<Image>();
        mImage6 = m6.GetComponent<Image>();
        mImage7 = m7.GetComponent<Image>();
        mImage8 = m8.GetComponent<Image>();
        mImage9 = m9.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Each flag is cleared right after its action starts, so a request set once runs once. If
        // several flags are set in one frame, they run in the order below.
        if (moveMarker)
        {
            CallMoving();
            moveMarker = false;
        }
        if (mainDarken)
        {
            SetMarker();
            mainDarken = false;
        }
        if (lightenMarker)
        {
            StartCoroutine(LightenMarker());
            lightenMarker = false;
        }
        if (darkenMarker)
        {
            StartCoroutine(DarkenMarker());
            darkenMarker = false;
        }

        // This flag is only consumed when LandCounter is 0; otherwise it stays set until the
        // counter reads 0 on a later frame. Zeroing the alpha keeps Marker's colour and hides it
        // at once.
        if (PlayerPrefs.GetInt("LandCounter") == 0 && darkenPlayer)
        {
            Image markerImage = Marker.GetComponent<Image>();
            markerImage.color = new Color(markerImage.color.r, markerImage.color.g, markerImage.color.b, 0f);
            darkenPlayer = false;
        }
    }

    /// <summary>
    /// Fades m1 to m9 together from opaque white to transparent, and only mImage1's alpha ends the
    /// loop. With speed 0.5 the alpha is 1 - 0.5t, which falls below 0.05 at about 1.9 seconds.
    /// </summary>
    IEnumerator LightenMarker()
    {
        float t = 0;

        while (mImage1.color.a > 0.05f)
        {
            // Starting from white every frame replaces any tint the images had.
            mImage1.color = Color.Lerp(new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 0f), speed * t);
            mImage2.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), speed * t);
            mImage3.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), speed * t);
            mImage4.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), speed * t);
            mImage5.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), speed * t);
            mImage6.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), speed * t);
            mImage7.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), speed * t);
            mImage8.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), speed * t);
            mImage9.color = Color.Lerp(Color.white, new Color(1f, 1f, 1f, 0f), speed * t);
            t += Time.deltaTime;
            yield return null;
        }
        // The loop stops near zero rather than at it, so every image is set fully transparent
        // here.
        mImage1.color = new Color(1f, 1f, 1f, 0f);
        mImage2.color = new Color(1f, 1f, 1f, 0f);
        mImage3.color = new Color(1f, 1f, 1f, 0f);
        mImage4.color = new Color(1f, 1f, 1f, 0f);
        mImage5.color = new Color(1f, 1f, 1f, 0f);
        mImage6.color = new Color(1f, 1f, 1f, 0f);
        mImage7.color = new Color(1f, 1f, 1f, 0f);
        mImage8.color = new Color(1f, 1f, 1f, 0f);
        mImage9.color = new Color(1f, 1f, 1f, 0f);
        yield return null;
    }

    /// <summary>
    /// Places Marker on the point for the current LandCounter without animation and switches on the
    /// visited markers m1 to mN. A counter of 0 puts it at p0 with none switched on, and values
    /// outside 0 to 9 change nothing. It only activates, so markers past N that are already on stay
    /// on.
    /// </summary>
    void SetMarker()
    {
        // The counter is read again in each branch; since nothing changes it in between, at most
        // one branch matches.
        if (PlayerPrefs.GetInt("LandCounter") == 0)
        {
            startPos = p0.transform.position;
            Marker.transform.position = startPos;
        }
        if (PlayerPrefs.GetInt("LandCounter") == 1)
        {
            m1.SetActive(true);
            startPos = p1.transform.position;
            Marker.transform.position = startPos;
        }
        if (PlayerPrefs.GetInt("LandCounter") == 2)
        {
            m1.SetActive(true);
            m2.SetActive(true);
            startPos = p2.transform.position;
            Marker.transform.position = startPos;
        }
        if (PlayerPrefs.GetInt("LandCounter") == 3)
        {
            m1.SetActive(true);
            m2.SetActive(true);
            m3.SetActive(true);
            startPos = p3.transform.position;
            Marker.transform.position = startPos;
        }
        if (PlayerPrefs.GetInt("LandCounter") == 4)
        {
            m1.SetActive(true);
            m2.SetActive(true);
            m3.SetActive(true);
            m4.SetActive(true);
            startPos = p4.transform.position;
            Marker.transform.position = startPos;
        }
        if (PlayerPrefs.GetInt("LandCounter") == 5)
        {
            m1.SetActive(true);
            m2.SetActive(true);
            m3.SetActive(true);
            m4.SetActive(true);
            m5.SetActive(true);
            startPos = p5.transform.position;
            Marker.transform.position = startPos;
        }
        if (PlayerPrefs.GetInt("LandCounter") == 6)
        {
            m1.SetActive(true);
            m2.SetActive(true);
            m3.SetActive(true);
            m4.SetActive(true);
            m5.SetActive(true);
            m6.SetActive(true);
            startPos = p6.transform.position;
            Marker.transform.position = startPos;
        }
        if (PlayerPrefs.GetInt("LandCounter") == 7)
        {
            m1.SetActive(true);
            m2.SetActive(true);
            m3.SetActive(true);
            m4.SetActive(true);
            m5.SetActive(true);
            m6.SetActive(true);
            m7.SetActive(true);
            startPos = p7.transform.position;
            Marker.transform.position = startPos;
        }
        if (PlayerPrefs.GetInt("LandCounter") == 8)
        {
            m1.SetActive(true);
            m2.SetActive(true);
            m3.SetActive(true);
            m4.SetActive(true);
            m5.SetActive(true);
            m6.SetActive(true);
            m7.SetActive(true);
            m8.SetActive(true);
            startPos = p8.transform.position;
            Marker.transform.position = startPos;
        }
        if (PlayerPrefs.GetInt("LandCounter") == 9)
        {
            m1.SetActive(true);
            m2.SetActive(true);
            m3.SetActive(true);
            m4.SetActive(true);
            m5.SetActive(true);
            m6.SetActive(true);
            m7.SetActive(true);
            m8.SetActive(true);
            m9.SetActive(true);
            startPos = p9.transform.position;
            Marker.transform.position = startPos;
        }
    }

    /// <summary>
    /// Does the same activation as SetMarker, but also takes the next point as the target and
    /// starts movingMarker. For example, a counter of 3 switches on m1 to m3 and sends Marker from
    /// p3 to p4, and a counter of 9 moves it to p10. Values outside 0 to 9 start nothing.
    /// </summary>
    void CallMoving()
    {
        if (PlayerPrefs.GetInt("LandCounter") == 0)
        {
            startPos = p0.transform.position;
            endPos = p1.transform.position;
            Marker.transform.position = startPos;
            StartCoroutine(movingMarker());
        }
        if (PlayerPrefs.GetInt("LandCounter") == 1)
        {
            m1.SetActive(true);
            startPos = p1.transform.position;
            endPos = p2.transform.position;
            Marker.transform.position = startPos;
            StartCoroutine(movingMarker());
        }
        if (PlayerPrefs.GetInt("LandCounter") == 2)
        {
            m1.SetActive(true);
            m2.SetActive(true);
            startPos = p2.transform.position;
            endPos = p3.transform.position;
            Marker.transform.position = startPos;
            StartCoroutine(movingMarker());
        }
        if (PlayerPrefs.GetInt("LandCounter") == 3)
        {
            m1.SetActive(true);
            m2.SetActive(true);
            m3.SetActive(true);
            startPos = p3.transform.position;
            endPos = p4.transform.position;
            Marker.transform.position = startPos;
            StartCoroutine(movingMarker());
        }
        if (PlayerPrefs.GetInt("LandCounter") == 4)
        {
            m1.SetActive(true);
            m2.SetActive(true);
            m3.SetActive(true);
            m4.SetActive(true);
            startPos = p4.transform.position;
            endPos = p5.transform.position;
            Marker.transform.position = startPos;
            StartCoroutine(movingMarker());
        }
        if (PlayerPrefs.GetInt("LandCounter") == 5)
        {
            m1.SetActive(true);
            m2.SetActive(true);
            m3.SetActive(true);
            m4.SetActive(true);
            m5.SetActive(true);
            startPos = p5.transform.position;
            endPos = p6.transform.position;
            Marker.transform.position = startPos;
            StartCoroutine(movingMarker());
        }
        if (PlayerPrefs.GetInt("LandCounter") == 6)
        {
            m1.SetActive(true);
            m2.SetActive(true);
            m3.SetActive(true);
            m4.SetActive(true);
            m5.SetActive(true);
            m6.SetActive(true);
            startPos = p6.transform.position;
            endPos = p7.transform.position;
            Marker.transform.position = startPos;
            StartCoroutine(movingMarker());
        }
        if (PlayerPrefs.GetInt("LandCounter") == 7)
        {
            m1.SetActive(true);
            m2.SetActive(true);
            m3.SetActive(true);
            m4.SetActive(true);
            m5.SetActive(true);
            m6.SetActive(true);
            m7.SetActive(true);
            startPos = p7.transform.position;
            endPos = p8.transform.position;
            Marker.transform.position = startPos;
            StartCoroutine(movingMarker());
        }
        if (PlayerPrefs.GetInt("LandCounter") == 8)
        {
            m1.SetActive(true);
            m2.SetActive(true);
            m3.SetActive(true);
            m4.SetActive(true);
            m5.SetActive(true);
            m6.SetActive(true);
            m7.SetActive(true);
            m8.SetActive(true);
            startPos = p8.transform.position;
            endPos = p9.transform.position;
            Marker.transform.position = startPos;
            StartCoroutine(movingMarker());
        }
        if (PlayerPrefs.GetInt("LandCounter") == 9)
        {
            m1.SetActive(true);
            m2.SetActive(true);
            m3.SetActive(true);
            m4.SetActive(true);
            m5.SetActive(true);
            m6.SetActive(true);
            m7.SetActive(true);
            m8.SetActive(true);
            m9.SetActive(true);
            startPos = p9.transform.position;
            endPos = p10.transform.position;
            Marker.transform.position = startPos;
            StartCoroutine(movingMarker());
        }
    }

    /// <summary>
    /// Moves Marker in a straight line from startPos to endPos over d = 1 second of scaled time; at
    /// t = 0.5 the fraction t/d is 0.5, so it is halfway.
    /// </summary>
    IEnumerator movingMarker()
    {
        float t = 0;
        float d = 1;

        // On the first leg, DarkenPlayer runs alongside, so Marker fades in from transparent while
        // it travels.
        if (PlayerPrefs.GetInt("LandCounter") == 0)
        {
            StartCoroutine(DarkenPlayer());
        }

        while (t < d)
        {
            // startPos and endPos are read every frame, so a SetMarker or CallMoving call during
            // the move changes its path.
            Marker.transform.position = Vector3.Lerp(startPos, endPos, t / d);
            t += Time.deltaTime;
            yield return null;
        }
        // The last loop step always uses t/d below 1, so the position is snapped exactly onto the
        // target.
        Marker.transform.position = endPos;
    }

    /// <summary>
    /// Hides Marker, then fades its alpha toward 1 with the fraction growing at speed*2 = 1 per
    /// second. The loop stops once alpha reaches 0.95, after about 0.95 seconds, and then snaps it
    /// to fully opaque. Both Lerp ends share the current RGB, so only the alpha changes.
    /// </summary>
    IEnumerator DarkenPlayer()
    {
        Image markerImage = Marker.GetComponent<Image>();
        markerImage.color = new Color(markerImage.color.r, markerImage.color.g, markerImage.color.b, 0f);
        float t = 0;

        while (markerImage.color.a < 0.95f)
        {
            markerImage.color = Color.Lerp(new Color(markerImage.color.r, markerImage.color.g, markerImage.color.b, 0f), new Color(markerImage.color.r, markerImage.color.g, markerImage.color.b, 1f), speed * t * 2);
            t += Time.deltaTime;
            yield return null;
        }
        markerImage.color = new Color(markerImage.color.r, markerImage.color.g, markerImage.color.b, 1f);
    }

    /// <summary>
    /// Places Marker and activates the markers through SetMarker, then fades Marker and m1 to m9 in
    /// together from transparent. With speed 0.5 the loop ends once mImage1's alpha reaches 0.95,
    /// about 1.9 seconds in, and each alpha keeps the value from the last step.
    /// </summary>
    IEnumerator DarkenMarker()
    {
        float t = 0;
        SetMarker();
        Image markerImage = Marker.GetComponent<Image>();

        while (mImage1.color.a < 0.95f)
        {
            // Marker's start colour is read again each frame and its end is white, so its tint is
            // drawn toward white as well as its alpha toward 1.
            markerImage.color = Color.Lerp(new Color(markerImage.color.r, markerImage.color.g, markerImage.color.b, 0f), Color.white, speed * t);
            mImage1.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, speed * t);
            mImage2.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, speed * t);
            mImage3.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, speed * t);
            mImage4.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, speed * t);
            mImage5.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, speed * t);
            mImage6.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, speed * t);
            mImage7.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, speed * t);
            mImage8.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, speed * t);
            mImage9.color = Color.Lerp(new Color(1f, 1f, 1f, 0f), Color.white, speed * t);
            t += Time.deltaTime;
            yield return null;
        }
        yield return null;
    }
}
