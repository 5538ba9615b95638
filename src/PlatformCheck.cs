/*
 * Sorts the running platform into touch or mouse-and-keyboard in Awake, then calls Initialize on
 * each active PlatformSpecificComponent so they can act on that choice. The Instance property
 * finds the object named PlatformChecker on first use and caches it. CheckPlatform and DestroyIf
 * let callers remove objects or scripts by platform.
 */
using UnityEngine;

public class PlatformCheck : MonoBehaviour
{

    public enum Platform
    {
        Touch,
        MouseKeyboard
    };

    public Platform CurrentPlatform;

    public static PlatformCheck _instance;


    public static PlatformCheck Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.Find("PlatformChecker").GetComponent<PlatformCheck>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        // Platforms not listed keep whatever CurrentPlatform already held.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            case RuntimePlatform.IPhonePlayer:
                CurrentPlatform = Platform.Touch;
                break;
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXEditor:
                CurrentPlatform = Platform.MouseKeyboard;
                break;
        }
        // Runs after CurrentPlatform is set, so each component sees the final value.
        foreach (PlatformSpecificComponent o in FindObjectsOfType(typeof(PlatformSpecificComponent)) as
            PlatformSpecificComponent[])
        {
            o.Initialize();
        }
    }

    public void CheckPlatform(GameObject obj, Platform platform)
    {
        // Destroys the object when the platform does not match.
        if (!platform.Equals(CurrentPlatform))
            Destroy(obj);
    }

    /// <summary>
    /// Opposite sense to CheckPlatform: removes the script when the platform matches.
    /// </summary>
    public void DestroyIf(MonoBehaviour script, Platform platform)
    {
        if (CurrentPlatform.Equals(platform))
            Destroy(script);
    }

}
