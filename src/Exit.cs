/*
 * Runs the game-over panel. Enabling it sets its heading, hides an open pause menu and starts a
 * coroutine that darkens the screen, flies each listed child into its menu position one after
 * another, and then writes the leaderboard into a text field. Main and Quick modes follow the same
 * sequence. Quick lines also show the second comma-separated field of each entry, and Quick mode
 * ends by calling DataManager.Instance.Restart. The leaderboard is updated before it is read back,
 * so the position DataManager reports refers to this run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class Exit : TransitionEffects
{
    [SerializeField]
    [Tooltip("Make sure the buttons are the first children in this list " +
        "(In the order you want them from top to bottom)")]
    List<GameObject> _children;
    /// <summary>
    /// _inMenuPositions is indexed in step with _children, so position j is the local target for
    /// child j and the list needs at least as many entries.
    /// </summary>
    [SerializeField]
    List<Vector2> _inMenuPositions;
    [SerializeField]
    Text _leaderBoard;

    void OnEnable()
    {
        transform.FindChild("GameOverText").gameObject.GetComponent<Text>().text = "你死了";
        StartCoroutine(Enabling());
        // GameObject.Find only returns active objects, so the pause menu is hidden only if it is
        // currently shown.
        if (GameObject.Find("PauseMenu") != null)
            GameObject.Find("PauseMenu").gameObject.SetActive(false);
    }

    /// <summary>
    /// These return the negation of the busy flags kept by the TransitionEffects base class.
    /// </summary>
    private bool NotBusyDarkening()
    {
        return !BusyDarkeningPart;
    }

    private bool NotFlyingIn()
    {
        return !BusyFlyingIn;
    }

    private bool NotBusyLightening()
    {
        return !BusyLighteningPart;
    }

    IEnumerator Enabling()
    {
        if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Main))
        {
            int level = DataManager.GetInt(DataManager.SaveData.level);
            int killCount = DataManager.GetInt(DataManager.SaveData.killCount);
            int upgradeCount = ScoreManager.NoUpgrades;
            // Each kill adds one percent to the multiplier: level 3, 2 upgrades and 50 kills give
            // (3 + 2) * 1.5 * 1000 = 7500.
            int score = Mathf.RoundToInt((level + upgradeCount) * (1 + 0.01f * killCount) * 1000);

            DataManager.Instance.UpdateLeaderBoard();

            // Each yield waits for the nested coroutine to finish, so darkening completes before
            // any child appears, and each child lands before the next one is activated.
            yield return StartCoroutine(LevelDarken(1, 20));

            foreach (int j in Enumerable.Range(0, _children.Count))
            {
                _children[j].SetActive(true);
                yield return StartCoroutine(FlyIn(_children[j].transform.localPosition, _inMenuPositions[j], _children[j].transform, 20));

            }

            string[] lb = DataManager.Instance.GetLeaderBoard();
            bool isNew = false;
            // Entries are comma-separated strings whose field 0 is shown as the bounty.
            // LeaderBoardPosition is one-based, so entry i is highlighted in gold rich text when i
            // equals it minus one.
            for (int i = 0; i < lb.Length; i++)
            {
                string[] lbPart = lb[i].Split(',');
                // The first line is written without a leading newline. Text left from an earlier
                // enable is appended to, not replaced.
                if (_leaderBoard.text.Length == 0)
                {
                    if (i == DataManager.Instance.LeaderBoardPosition - 1)
                    {
                        _leaderBoard.text = "<color=#FFCA00FF>" + (i + 1) + ".\t" + "赏金: " + lbPart[0] + "</color>";
                        isNew = true;
                    }
                    else
                    {
                        _leaderBoard.text = (i + 1) + ".\t" + "赏金: " + lbPart[0];
                    }
                }
                else
                {
                    if (i == DataManager.Instance.LeaderBoardPosition - 1)
                    {
                        _leaderBoard.text += "\n<color=#FFCA00FF>" + (i + 1) + ".\t" + "赏金: " + lbPart[0] + "</color>";
                        isNew = true;
                    }
                    else
                    {
                        _leaderBoard.text += "\n" + (i + 1) + ".\t" + "赏金: " + lbPart[0];
                    }
                }
            }
            // When no entry was highlighted, the current run's score is appended as an unnumbered
            // gold line below the listed entries.
            if (!isNew)
            {
                _leaderBoard.text += "\n<color=#FFCA00FF>\t" + "赏金: " + score + "</color>";
            }
            yield return null;
        }
        if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Quick))
        {
            int level = DataManager.GetInt(DataManager.SaveData.level);
            int killCount = DataManager.GetInt(DataManager.SaveData.killCount);
            int upgradeCount = ScoreManager.NoUpgrades;
            int score = Mathf.RoundToInt((level + upgradeCount) * (1 + 0.01f * killCount) * 1000);

            DataManager.Instance.UpdateLeaderBoard();

            yield return StartCoroutine(LevelDarken(1, 20));

            foreach (int j in Enumerable.Range(0, _children.Count))
            {
                _children[j].SetActive(true);
                yield return StartCoroutine(FlyIn(_children[j].transform.localPosition, _inMenuPositions[j], _children[j].transform, 20));

            }

            string[] lb = DataManager.Instance.GetLeaderBoard();
            bool isNew = false;
            for (int i = 0; i < lb.Length; i++)
            {
                // Quick entries need a second field, because lbPart[1] is read for every entry.
                string[] lbPart = lb[i].Split(',');
                if (_leaderBoard.text.Length == 0)
                {
                    if (i == DataManager.Instance.LeaderBoardPosition - 1)
                    {
                        _leaderBoard.text = "<color=#FFCA00FF>" + (i + 1) + ".\t" + "大陆: " + lbPart[1] + "\t" + "赏金: " +
                            lbPart[0] + "</color>";
                        isNew = true;
                    }
                    else
                    {
                        _leaderBoard.text = (i + 1) + ".\t" + "大陆: " + lbPart[1] + "\t" + "赏金: " +
                            lbPart[0];
                    }
                }
                else
                {
                    if (i == DataManager.Instance.LeaderBoardPosition - 1)
                    {
                        _leaderBoard.text += "\n<color=#FFCA00FF>" + (i + 1) + ".\t" + "大陆: " +
                            lbPart[1] + "\t" + "赏金: " + lbPart[0] + "</color>";
                        isNew = true;
                    }
                    else
                    {
                        _leaderBoard.text += "\n" + (i + 1) + ".\t" + "大陆: " +
                            lbPart[1] + "\t" + "赏金: " + lbPart[0];
                    }
                }
            }
            if (!isNew)
            {
                _leaderBoard.text += "\n<color=#FFCA00FF>\t" + "大陆: " +
                    level + "\t" + "赏金: " + score + "</color>";
            }
            // Restart is called only after the leaderboard has been updated and displayed.
            DataManager.Instance.Restart();
            yield return null;
        }
    }
}
