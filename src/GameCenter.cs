/*
 * Signs the local player in to the platform's social service and copies locally saved achievement
 * flags into it. The first instance becomes the static Instance and survives scene loads, and
 * later copies destroy themselves. After a successful sign-in, each loaded achievement is set to 0
 * or 100 percent from DataManager and reported back. A scene button named GCButton is wired to
 * open the achievements screen.
 */
#pragma warning disable 618
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class GameCenter : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; holds the copy that survives scene loads.
    /// </summary>
    public static GameCenter Instance;

    /// <summary>
    /// Holds the last non-empty list loaded, and stays null until one arrives.
    /// </summary>
    public IAchievement[] Achievements;

    private Button GCButton;


    private void Awake()
    {
        Social.localUser.Authenticate(delegate (bool success)
        {
        });

        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            UpdateGameCenter();
            if (GCButton == null)
            {
                // Throws if the scene has no object named GCButton or it has no Button.
                GCButton = GameObject.Find("GCButton").GetComponent<Button>();
                GCButton.onClick.AddListener(OpenGCAchievements);
            }
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start(){
        Social.localUser.Authenticate(delegate (bool success)
        {
        });
    }

    void OnLevelWasLoaded(int level){
        // A button destroyed with the previous scene compares equal to null under Unity's
        // equality, so each new scene's button is found and hooked, except in CharacterSelecter.
        if (SceneManager.GetActiveScene().name != "CharacterSelecter" && GCButton == null) {
            GCButton = GameObject.Find("GCButton").GetComponent<Button>();
            GCButton.onClick.AddListener(OpenGCAchievements);

        }
    }



    public void UpdateGameCenter()
    {
        Social.localUser.Authenticate(delegate (bool success)
        {
            ProcessAuthentication(success);
        });
    }

    public bool Authenticate()
    {
        bool tmp = false;
        Social.localUser.Authenticate((bool result) =>
        {
            tmp = result;
        });
        return tmp;
    }

    private void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated, checking achievements");
            // Request loaded achievements, and register achievement corrections
            //      and callbacks for parsing loaded achievements and identifiers
            Social.LoadAchievements(ProcessLoadedAchievements);
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    private void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        // if no achievements found, report an error
        if (achievements.Length == 0)
        {
            Debug.Log("Error: no achievements found");
            return;
        }

        // loop thru loaded achievements and report their progress from the saved data
        Achievements = achievements;
        for (int i = 0; i < achievements.Length; i++)
        {
            // Achievement i is matched to saved flag i by casting the index to
            // DataManager.Achievements, so both must share one order. A stored "True" gives 100
            // and "False" gives 0; any other text makes bool.Parse throw.
            achievements[i].percentCompleted = (bool.Parse(DataManager.GetString((DataManager.Achievements) i)))
                ? 100
                : 0;
            Social.ReportProgress("grp.IW" + achievements[i].id, achievements[i].percentCompleted, result =>
            {
                if (result)
                    Debug.Log("Successfully reported achievement progress");
                else
                    Debug.Log("Failed to report achievement");
            });
        }
    }



    public void OpenGCAchievements()
    {
        // Without sign-in nothing is shown, but the log line below still runs.
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }


        Debug.Log("open gamecenter");
    }
}
