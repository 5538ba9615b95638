/*
 * Awards and saves game achievements, and unlocks characters, from events the game reports. The
 * game calls OnAttackAchievement after each attack and OnLevelEndAchievement when a level ends;
 * these fan out to checks that read and write DataManager entries and PlayerPrefs keys. An
 * achievement counts as earned once its DataManager entry holds non-empty text, which
 * AddAchievement writes. Every check therefore calls DoesNotHaveAchievement first, so nothing is
 * awarded twice. Each award also reports 100 percent progress through Social and starts Pulsate to
 * animate a button. Update unlocks characters for one frame each time another component sets
 * checkUnlocks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms.GameCenter;
using System;
using UnityEngine.SocialPlatforms;

public class AchievementManager : MonoBehaviour {
	/// <summary>
	/// Keys for per-player counters and flags kept through DataManager; the color and kill counters
	/// survive between sessions, and the no-color flags hold the strings "True" or "False".
	/// </summary>
	public enum Trackers { consecutiveKills, noyellow, noblue, noorange, nored, jumpyellow, jumpblue, jumporange, jumpred, rangeyellow, rangeblue, rangeorange, rangered, kills, barrelKills };
	/// <summary>
	/// Thresholds set in the Inspector. Most checks compare them with Equals, so a tier fires only
	/// on the exact count; the jump, range and barrel checks use &gt;= instead.
	/// </summary>
	[Header("Achievement Public Variables")]
	[Tooltip("In Campaign, Get consecutive kills for x turns in one level. Keep the values in ascending order.")]
	public int ConsecutiveKills_1;
	[Tooltip("In Campaign, Get consecutive kills for x turns in one level. Keep the values in ascending order.")]
	public int ConsecutiveKills_2;
	[Tooltip("In Campaign, Get consecutive kills for x turns in one level. Keep the values in ascending order.")]
	public int ConsecutiveKills_3;
	[Tooltip("In Campaign Mode, reach level x without upgrading. Keep the values in ascending order.")]
	public int ReachWithoutUpgrade_1;
	[Tooltip("In Campaign Mode, reach level x without upgrading. Keep the values in ascending order.")]
	public int ReachWithoutUpgrade_2;
	[Tooltip("In Campaign Mode, reach level x without upgrading. Keep the values in ascending order.")]
	public int ReachWithoutUpgrade_3;
	[Tooltip("In Campaign Mode, reach level x without killing a specific color.")]
	public int ReachWithoutKillingBlue;
	[Tooltip("In Campaign Mode, reach level x without killing a specific color.")]
	public int ReachWithoutKillingYellow;
	[Tooltip("In Campaign Mode, reach level x without killing a specific color.")]
	public int ReachWithoutKillingOrange;
	[Tooltip("In Campaign Mode, reach level x without killing a specific color.")]
	public int ReachWithoutKillingRed;
	[Tooltip("In Campaign Mode, reach level x. Keep the values in ascending order.")]
	public int LevelReach_1;
	[Tooltip("In Campaign Mode, reach level x. Keep the values in ascending order.")]
	public int LevelReach_2;
	[Tooltip("In Campaign Mode, reach level x. Keep the values in ascending order.")]
	public int LevelReach_3;
	[Tooltip("In Quick Mode, kill x enemies in a single game. Keep the values in ascending order.")]
	public int KillAmount_1;
	[Tooltip("In Quick Mode, kill x enemies in a single game. Keep the values in ascending order.")]
	public int KillAmount_2;
	[Tooltip("In Quick Mode, kill x enemies in a single game. Keep the values in ascending order.")]
	public int KillAmount_3;
	[Tooltip("In Campaign Mode, kill x of a specific color with jump.")]
	public int JumpKillBlue;
	[Tooltip("In Campaign Mode, kill x of a specific color with jump.")]
	public int JumpKillYellow;
	[Tooltip("In Campaign Mode, kill x of a specific color with jump.")]
	public int JumpKillOrange;
	[Tooltip("In Campaign Mode, kill x of a specific color with jump.")]
	public int JumpKillRed;
	[Tooltip("In Campaign Mode, kill x of a specific color with range.")]
	public int RangeKillBlue;
	[Tooltip("In Campaign Mode, kill x of a specific color with range.")]
	public int RangeKillYellow;
	[Tooltip("In Campaign Mode, kill x of a specific color with range.")]
	public int RangeKillOrange;
	[Tooltip("In Campaign Mode, kill x of a specific color with range.")]
	public int RangeKillRed;
	[Tooltip("In Campaign Mode, kill x enemies using the explosive barrels.")]
	public int ExploseKill1;
	[Tooltip("In Campaign Mode, kill x enemies using the explosive barrels.")]
	public int ExploseKill2;
	[Tooltip("In Campaign Mode, kill x enemies using the explosive barrels.")]
	public int ExploseKill3;
	[Tooltip("Kill x enemies with one explosion.")]
	public int ExploseMultiKill1;
	[Tooltip("Kill x enemies with one explosion.")]
	public int ExploseMultiKill2;
	[Tooltip("Kill x enemies with one explosion.")]
	public int ExploseMultiKill3;
	/// <summary>
	/// Holds the size of the last two-, three- or four-enemy kill that MultiKill saw; other counts
	/// leave it unchanged.
	/// </summary>
	public static int enemyCount;
	/// <summary>
	/// The persistent instance that Awake picks; other components reach the manager through it.
	/// </summary>
	public static AchievementManager Instance = null;
	public Text BottomText;
	public Image BottomImage;
	public Image BottomIcon;
	private GameObject AchievementButton;
	/// <summary>
	/// While true, ReachedWithoutUpgrade returns at once, so no no-upgrade tier can be earned; this
	/// file only reads it.
	/// </summary>
	public static bool upgradeUsed = false;
	/// <summary>
	/// One-shot request: Update acts on it in the next frame and then clears it, whether or not
	/// anything unlocked.
	/// </summary>
	public static bool checkUnlocks = false;
	/// <summary>
	/// Campaign streak of turns with at least one kill; ConsecutiveKillsForTurn resets it to 0 on a
	/// turn without a kill.
	/// </summary>
	public static int ConsecutiveKills_M;
	public static int ConsecutiveKills_Q;
	public static int ExploseKill;
	/// <summary>
	/// In-memory copies of the saved jump and range counters. Start loads them and each kill writes
	/// them back, so the copy and the saved value stay equal.
	/// </summary>
	public static int JumpYellow;
	public static int JumpBlue;
	public static int JumpOrange;
	public static int JumpRed;
	public static int RangeYellow;
	public static int RangeBlue;
	public static int RangeOrange;
	public static int RangeRed;
	/// <summary>
	/// The first manager to wake becomes Instance and survives scene loads; later ones leave
	/// Instance as it is.
	/// </summary>
	void Awake()
	{
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (this.gameObject);
		}
	}
	// Use this for initialization
	void Start () {
		RangeBlue = DataManager.GetInt (AchievementManager.Trackers.rangeblue);
		RangeRed = DataManager.GetInt (AchievementManager.Trackers.rangered);
		RangeOrange = DataManager.GetInt (AchievementManager.Trackers.rangeorange);
		RangeYellow = DataManager.GetInt (AchievementManager.Trackers.rangeyellow);
		JumpBlue = DataManager.GetInt (AchievementManager.Trackers.jumpblue);
		JumpOrange = DataManager.GetInt (AchievementManager.Trackers.jumporange);
		JumpYellow = DataManager.GetInt (AchievementManager.Trackers.jumpyellow);
		JumpRed = DataManager.GetInt (AchievementManager.Trackers.jumpred);
	}

	void Update () {
		// The five checks are independent ifs on one "CurrentDay" value, so at most one of them
		// matches in a given frame.
		if (checkUnlocks) {
			// "CurrentDay" 10 unlocks character 2, 8 unlocks 3, 6 unlocks 4, 4 unlocks 5 and 2
			// unlocks 6.
			if (PlayerPrefs.GetInt ("CurrentDay") == 10) {
				// The Character flag is rewritten on each matching request. The separate C-key
				// guards the banner, so Unlocked plays only the first time.
				PlayerPrefs.SetInt ("Character2Unlocked", 1);
				if (!PlayerPrefs.HasKey ("C2Unlocked")) {
					StartCoroutine (Unlocked ());
					PlayerPrefs.SetInt ("C2Unlocked", 1);
				}
			}
			if (PlayerPrefs.GetInt ("CurrentDay") == 8) {
				PlayerPrefs.SetInt ("Character3Unlocked", 1);
				if (!PlayerPrefs.HasKey ("C3Unlocked")) {
					StartCoroutine (Unlocked ());
					PlayerPrefs.SetInt ("C3Unlocked", 1);
				}
			}
			if (PlayerPrefs.GetInt ("CurrentDay") == 6) {
				PlayerPrefs.SetInt ("Character4Unlocked", 1);
				if (!PlayerPrefs.HasKey ("C4Unlocked")) {
					StartCoroutine (Unlocked ());
					PlayerPrefs.SetInt ("C4Unlocked", 1);
				}
			}

			if (PlayerPrefs.GetInt ("CurrentDay") == 4) {
				PlayerPrefs.SetInt ("Character5Unlocked", 1);
				if (!PlayerPrefs.HasKey ("C5Unlocked")) {
					StartCoroutine (Unlocked ());
					PlayerPrefs.SetInt ("C5Unlocked", 1);
				}
			}

			if (PlayerPrefs.GetInt ("CurrentDay") == 2) {
				PlayerPrefs.SetInt ("Character6Unlocked", 1);
				if (!PlayerPrefs.HasKey ("C6Unlocked")) {
					StartCoroutine (Unlocked ());
					PlayerPrefs.SetInt ("C6Unlocked", 1);
				}
			}
		}
		// Runs even when checkUnlocks was already false, so a request lasts exactly one frame.
		checkUnlocks = false;
	}
	/// <summary>
	/// Shows the unlock banner: it fades text, background and icon in, holds, then fades them out.
	/// It does nothing in the "_StartMenu" scene.
	/// </summary>
	public IEnumerator Unlocked()
	{
		if (Application.loadedLevelName != "_StartMenu") {
			// The 4-second delay comes before the lookups, so the named banner objects only need
			// to exist by then; a missing one makes GetComponent fail.
			yield return new WaitForSeconds (4f);
			BottomText = GameObject.Find ("BottomText").GetComponent<Text> ();
			BottomImage = GameObject.Find ("BottomImage").GetComponent<Image> ();
			BottomIcon = GameObject.Find ("BottomIcon").GetComponent<Image> ();
			float i = 0f;
			// The Lerp factor is rate*i, which equals elapsed seconds divided by 10. Each frame
			// closes that fraction of the remaining gap. After 1 s it closes 10 percent per frame,
			// and after 5 s half, so the fade speeds up as it goes.
			float rate = 1f / 10f;
			// Only the text alpha ends the loop, because the image aims at 0.5 and would never
			// pass 0.95. The assignments after the loop snap all three to their final alphas.
			while (BottomText.color.a < .95f) {
				BottomText.color = Color.Lerp (BottomText.color, new Color (BottomText.color.r, BottomText.color.g, BottomText.color.b, 1), rate * i);
				BottomImage.color = Color.Lerp (BottomImage.color, new Color (BottomImage.color.r, BottomImage.color.g, BottomImage.color.b, 0.5f), rate * i);
				BottomIcon.color = Color.Lerp (BottomIcon.color, new Color (BottomIcon.color.r, BottomIcon.color.g, BottomIcon.color.b, 1), rate * i);
				i += Time.deltaTime;
				yield return null;
			}
			BottomText.color = new Color (BottomText.color.r, BottomText.color.g, BottomText.color.b, 1);
			BottomImage.color = new Color (BottomImage.color.r, BottomImage.color.g, BottomImage.color.b, .5f);
			BottomIcon.color = new Color (BottomIcon.color.r, BottomIcon.color.g, BottomIcon.color.b, 1);
			yield return new WaitForSeconds (5f);
			// The timer restarts, so the fade-out begins slowly again.
			i = 0f;
			// Stops once the text alpha is at or below 0.05; the image and icon are then set to 0
			// with it.
			while (BottomText.color.a > .05f) {
				BottomText.color = Color.Lerp (BottomText.color, new Color (BottomText.color.r, BottomText.color.g, BottomText.color.b, 0), rate * i);
				BottomImage.color = Color.Lerp (BottomImage.color, new Color (BottomImage.color.r, BottomImage.color.g, BottomImage.color.b, 0), rate * i);
				BottomIcon.color = Color.Lerp (BottomIcon.color, new Color (BottomIcon.color.r, BottomIcon.color.g, BottomIcon.color.b, 0), rate * i);
				i += Time.deltaTime;
				yield return null;
			}
			BottomText.color = new Color (BottomText.color.r, BottomText.color.g, BottomText.color.b, 0);
			BottomImage.color = new Color (BottomImage.color.r, BottomImage.color.g, BottomImage.color.b, 0);
			BottomIcon.color = new Color (BottomIcon.color.r, BottomIcon.color.g, BottomIcon.color.b, 0);
		}
	}
	/// <summary>
	/// Updates the campaign streak after an attack and awards at most one streak tier. The count of
	/// enemies at exactly 1 hit point decides whether the turn counts.
	/// </summary>
	public void ConsecutiveKillsForTurn(List<Enemy> enemies)
	{
		if (CellGrid.Instance.GameMode == CellGrid.GameModes.Main) {
			List<Enemy> enemiesToKill = enemies.FindAll(delegate(Enemy e) {
				return e.HitPoints == 1;
			});
			// One or more such enemies adds 1 to the streak, and none resets it to 0. With
			// thresholds 3, 5 and 8, the turns that bring the streak to 3, 5 and 8 each award a
			// tier.
			ConsecutiveKills_M = enemiesToKill.Count > 0 && CellGrid.Instance.GameMode == CellGrid.GameModes.Main ? ConsecutiveKills_M + 1 : 0;
			// This whole block runs only in Main mode, so the Quick condition here is false and
			// ConsecutiveKills_Q is set to 0.
			ConsecutiveKills_Q = enemiesToKill.Count > 0 && CellGrid.Instance.GameMode == CellGrid.GameModes.Quick ? ConsecutiveKills_Q + 1 : 0;
			// The else-if chain awards one tier per call. Exact equality means a streak passes
			// each tier on one turn only, and the count at that turn must match.
			if ((ConsecutiveKills_M.Equals(ConsecutiveKills_1) || ConsecutiveKills_Q.Equals(ConsecutiveKills_1)) && DoesNotHaveAchievement (DataManager.Achievements.StraightKills1)) {
				AddAchievement (DataManager.Achievements.StraightKills1, "In one level, kill one or more enemies per turn for " + ConsecutiveKills_1 + " consecutive turn in Campaign mode");
				// The 100 marks the achievement complete on the social platform; the empty
				// callback ignores the result.
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_STRAIGHT_KILLS_1", 100, (bool success) => {
				});
				StartCoroutine (Pulsate ());
			} else if ((ConsecutiveKills_M.Equals(ConsecutiveKills_2) || ConsecutiveKills_Q.Equals(ConsecutiveKills_2)) && DoesNotHaveAchievement (DataManager.Achievements.StraightKills2)) {
				AddAchievement (DataManager.Achievements.StraightKills2, "In one level, kill one or more enemies per turn for " + ConsecutiveKills_2 + " consecutive turns in Campaign mode");
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_STRAIGHT_KILLS_2", 100, (bool success) => {
				});
				StartCoroutine (Pulsate ());
			} else if ((ConsecutiveKills_M.Equals(ConsecutiveKills_3) || ConsecutiveKills_Q.Equals(ConsecutiveKills_3)) && DoesNotHaveAchievement (DataManager.Achievements.StraightKills3)) {
				AddAchievement (DataManager.Achievements.StraightKills3, "In one level, kill one or more enemies per turn for " + ConsecutiveKills_3 + " onsecutive turns in Campaign mode");
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_STRAIGHT_KILLS_3", 100, (bool success) => {
				});
				StartCoroutine (Pulsate ());
			}
			// Saves the campaign streak after each Main-mode attack, including resets to 0.
			DataManager.SetValue (Trackers.consecutiveKills, ConsecutiveKills_M);
		}
	}

	/// <summary>
	/// Level-end check in Quick mode: awards each no-upgrade tier whose threshold equals the saved
	/// level. Separate ifs mean two equal thresholds would both fire on one call.
	/// </summary>
	public void ReachedWithoutUpgrade()
	{
		if (upgradeUsed) {
			return;
		} else if (CellGrid.Instance.GameMode == CellGrid.GameModes.Quick) {
			// Matches only when the saved level equals the threshold at the moment this runs, so a
			// level that is skipped past gives no award.
			if (DataManager.GetInt (DataManager.SaveData.level).Equals (ReachWithoutUpgrade_1)) {
				if (DoesNotHaveAchievement (DataManager.Achievements.NoUpgrade1)) {
					AddAchievement (DataManager.Achievements.NoUpgrade1, "In Survivor mode, reach level " + ReachWithoutUpgrade_1 + " without upgrading");
					Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_NO_UPGRADE_1", 100, (bool success) => {
					});
					StartCoroutine (Pulsate ());
				}
			}
			if (DataManager.GetInt (DataManager.SaveData.level).Equals (ReachWithoutUpgrade_2)) {
				if (DoesNotHaveAchievement (DataManager.Achievements.NoUpgrade2)) {
					AddAchievement (DataManager.Achievements.NoUpgrade2, "In Survivor mode, reach level " + ReachWithoutUpgrade_2 + " without upgrading");
					Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_NO_UPGRADE_2", 100, (bool success) => {
					});
					StartCoroutine (Pulsate ());
				}
			}
			if (DataManager.GetInt (DataManager.SaveData.level).Equals (ReachWithoutUpgrade_3)) {
				if (DoesNotHaveAchievement (DataManager.Achievements.NoUpgrade3)) {
					AddAchievement (DataManager.Achievements.NoUpgrade3, "In Survivor mode, reach level " + ReachWithoutUpgrade_3 + " without upgrading");
					Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_NO_UPGRADE_3", 100, (bool success) => {
					});
					StartCoroutine (Pulsate ());
				}
			}
		}
	}
		
	/// <summary>
	/// Clears all four no-kill flags to "False", so a new run can earn the color achievements
	/// again.
	/// </summary>
	public static void ResetTrackReachWithoutKillingColor(){
		DataManager.SetValue (Trackers.noyellow, "False");
		DataManager.SetValue (Trackers.noblue, "False");
		DataManager.SetValue (Trackers.noorange, "False");
		DataManager.SetValue (Trackers.nored, "False");
	}
	/// <summary>
	/// Marks a color as killed once any enemy of it with exactly 1 hit point is in the list. Flags
	/// are only ever set to "True" here, so a single kill blocks that color until the reset runs.
	/// </summary>
	public static void TrackReachWithoutKillingColor(List<Enemy> enemies)
	{
		// An empty list, or one with no enemy at 1 hit point, leaves every flag as it was.
		List<Enemy> enemiesToKill = enemies.FindAll(delegate(Enemy e) {
			return e.HitPoints == 1;
		});
		if (enemiesToKill.FindAll(delegate(Enemy e) {
			return e.Type.Equals(Enemy.Types.Yellow);
		}).Count > 0) {
			DataManager.SetValue (Trackers.noyellow, "True");
		}
		if (enemiesToKill.FindAll(delegate(Enemy e) {
			return e.Type.Equals(Enemy.Types.Blue);
		}).Count > 0) {
			DataManager.SetValue (Trackers.noblue, "True");
		}
		if (enemiesToKill.FindAll(delegate(Enemy e) {
			return e.Type.Equals(Enemy.Types.Orange);
		}).Count > 0) {
			DataManager.SetValue (Trackers.noorange, "True");
		}
		if (enemiesToKill.FindAll(delegate(Enemy e) {
			return e.Type.Equals(Enemy.Types.Red);
		}).Count > 0) {
			DataManager.SetValue (Trackers.nored, "True");
		}
	}
		
	/// <summary>
	/// Level-end check in campaign mode. For each color whose threshold equals the current level,
	/// it awards the achievement if the color's flag is not "True".
	/// </summary>
	public void ReachWithoutKillingColor(){
		if (CellGrid.Instance.GameMode == CellGrid.GameModes.Main) {
			if (DataManager.GetCurrentLevel () == ReachWithoutKillingYellow) {
				// Only "True" marks a killed colour; a flag that no run has reset yet reads empty.
				if (DataManager.GetString (Trackers.noyellow) != "True") {
					if (DoesNotHaveAchievement (DataManager.Achievements.NoYellow)) {
						AddAchievement (DataManager.Achievements.NoYellow, "In Campaign mode, reach level " + ReachWithoutKillingYellow + " without killing any yellow enemies");
						Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_NO_YELLOW", 100, (bool success) => {
						});
						StartCoroutine (Pulsate ());
					}
				}
			}
			// The four color checks are independent, so several can be awarded on the same level
			// when their thresholds are equal.
			if (DataManager.GetCurrentLevel () == ReachWithoutKillingBlue) {
				if (DataManager.GetString (Trackers.noblue) != "True") {
					if (DoesNotHaveAchievement (DataManager.Achievements.NoBlue)) {
						AddAchievement (DataManager.Achievements.NoBlue, "In Campaign mode, reach level " + ReachWithoutKillingBlue + " without killing any blue enemies");
						Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_NO_BLUE", 100, (bool success) => {
						});
						StartCoroutine (Pulsate ());
					}
				}
			}
			if (DataManager.GetCurrentLevel () == ReachWithoutKillingOrange) {
				if (DataManager.GetString (Trackers.noorange) != "True") {
					if (DoesNotHaveAchievement (DataManager.Achievements.NoOrange)) {
						AddAchievement (DataManager.Achievements.NoOrange, "In Campaign mode, reach level " + ReachWithoutKillingOrange + " without killing any orange enemies");
						Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_NO_ORANGE", 100, (bool success) => {
						});
						StartCoroutine (Pulsate ());
					}
				}
			}
			if (DataManager.GetCurrentLevel () == ReachWithoutKillingRed) {
				if (DataManager.GetString (Trackers.nored) != "True") {
					if (DoesNotHaveAchievement (DataManager.Achievements.NoRed)) {
						AddAchievement (DataManager.Achievements.NoRed, "In Campaign mode, reach level " + ReachWithoutKillingRed + " without killing any red enemies");
						Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_NO_RED", 100, (bool success) => {
						});
						StartCoroutine (Pulsate ());
					}
				}
			}
		}
	}
	/// <summary>
	/// Campaign check of the PlayerPrefs "CurrentDay" value against the three level thresholds;
	/// DataManager's level is not consulted. Each tier fires only on an exact match.
	/// </summary>
	public void LevelReach(){
		if (CellGrid.Instance.GameMode == CellGrid.GameModes.Main) {
			if ((PlayerPrefs.GetInt ("CurrentDay")).Equals (LevelReach_1)) {
				// The entry keys Level9, Level13 and Level17 are used as they stand; which level
				// triggers each comes only from LevelReach_1 to LevelReach_3.
				if (DoesNotHaveAchievement (DataManager.Achievements.Level9)) {
					AddAchievement (DataManager.Achievements.Level9, "In Campaign Mode, reach level " + LevelReach_1);
					Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_LEVEL_REACH_1", 100, (bool success) => {
					});
					StartCoroutine (Pulsate ());
				}
			}
			if ((PlayerPrefs.GetInt ("CurrentDay")).Equals (LevelReach_2)) {
				if (DoesNotHaveAchievement (DataManager.Achievements.Level13)) {
					AddAchievement (DataManager.Achievements.Level13, "In Campaign Mode, reach level " + LevelReach_2);
					Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_LEVEL_REACH_2", 100, (bool success) => {
					});
					StartCoroutine (Pulsate ());
				}
			}
			if ((PlayerPrefs.GetInt ("CurrentDay")).Equals (LevelReach_3)) {
				if (DoesNotHaveAchievement (DataManager.Achievements.Level17)) {
					AddAchievement (DataManager.Achievements.Level17, "In Campaign Mode, reach level "+LevelReach_3);
					Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_LEVEL_REACH_3", 100, (bool success) => {
					});
					StartCoroutine (Pulsate ());
				}
			}
		}
	}
	/// <summary>
	/// Awards one multi-kill entry from the number of enemies at exactly 1 hit point in one attack.
	/// It runs in any mode that reaches it, and counts of 0, 1 or 5 and more award nothing.
	/// </summary>
	public void MultiKill(List<Enemy> enemies){
		List<Enemy> enemiesToKill = enemies.FindAll(delegate(Enemy e) {return e.HitPoints==1;});
		// Four such enemies award the entry keyed Penta, three the one keyed Quadra and two the
		// one keyed Triple. The description texts say quadra, triple and double.
		if(enemiesToKill.Count == 4){
			if(DoesNotHaveAchievement(DataManager.Achievements.Penta)){
				AddAchievement(DataManager.Achievements.Penta, "Perform a quadra kill");
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_QUADRA_KILL",100, (bool success) => {
				});
				StartCoroutine(Pulsate());
			}
		}
		if(enemiesToKill.Count == 3){
			if(DoesNotHaveAchievement(DataManager.Achievements.Quadra)){
				AddAchievement(DataManager.Achievements.Quadra, "Perform a triple kill");
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_TRIPLE_KILL",100, (bool success) => {
				});
				StartCoroutine(Pulsate());
			}
		}
		if(enemiesToKill.Count == 2){
			if(DoesNotHaveAchievement(DataManager.Achievements.Triple)){
				AddAchievement(DataManager.Achievements.Triple, "Perform a double kill");
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_DOUBLE_KILL",100, (bool success) => {
				});
				StartCoroutine(Pulsate());
			}
		}
		// Records 4, 3 or 2 for the same counts; any other count keeps the previous value.
		if (enemiesToKill.Count==4) {
			enemyCount = 4;
		} else if (enemiesToKill.Count==3) {
			enemyCount = 3;
		}else if (enemiesToKill.Count==2) {
			enemyCount = 2;
		}
	}
	/// <summary>
	/// Compares the saved kill count with the three thresholds and awards each tier on an exact
	/// match, so it must be called as the count passes each value.
	/// </summary>
	public void KillEnemies(){
		if(DataManager.GetInt(DataManager.SaveData.killCount).Equals(KillAmount_1)){
			if(DoesNotHaveAchievement(DataManager.Achievements.KillX1)){
				AddAchievement(DataManager.Achievements.KillX1, "In Quick Mode, kill "+ KillAmount_1 +" enemies in a single");
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_KILL_AMOUNT_1",100, (bool success) => {
				});
				StartCoroutine(Pulsate());
			}
		}
		if(DataManager.GetInt(DataManager.SaveData.killCount).Equals(KillAmount_2)){
			if(DoesNotHaveAchievement(DataManager.Achievements.KillX2)){
				AddAchievement(DataManager.Achievements.KillX2, "In Quick Mode, kill "+ KillAmount_2 +" enemies in a single");
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_KILL_AMOUNT_2",100, (bool success) => {
				});
				StartCoroutine(Pulsate());
			}
		}
		if(DataManager.GetInt(DataManager.SaveData.killCount).Equals(KillAmount_3)){
			if(DoesNotHaveAchievement(DataManager.Achievements.KillX3)){
				AddAchievement(DataManager.Achievements.KillX3, "In Quick Mode, kill "+ KillAmount_3 +" enemies in a single");
				Social.ReportProgress("YOUR_ACHIEVEMENT_ID_KILL_AMOUNT_3",100, (bool success) => {
				});
				StartCoroutine(Pulsate());
			}
		}
	}


	/// <summary>
	/// Counts kills made with the jump attack by enemy color. Each enemy at exactly 1 hit point
	/// adds 1 to its color's counter, which is saved at once. Progress and the award follow from
	/// that counter.
	/// </summary>
	public void JumpKills(List<Enemy>enemies)
	{
		List<Enemy> enemiesToKill = enemies.FindAll(delegate(Enemy e) {return e.HitPoints==1;});
		for (int i = 0; i < enemiesToKill.Count; i++) {
			switch (enemiesToKill [i].Type) {
			case Enemy.Types.Blue:
				// Once this achievement is earned the counter stops growing, so it never goes past
				// the value at which it was awarded.
				if (DoesNotHaveAchievement (DataManager.Achievements.JumpXBlue)) {
					JumpBlue = JumpBlue + 1;
					DataManager.SetValue (Trackers.jumpblue, JumpBlue);
					// Progress is a percentage of the target: 3 saved kills against a JumpKillBlue
					// of 10 gives 3/10*100 = 30.
					ReportAchievementGameCenter (DataManager.Achievements.JumpXBlue, ((float)DataManager.GetInt (AchievementManager.Trackers.jumpblue) / (float)JumpKillBlue) * 100);
					// Uses >=, so the award still fires if several kills in one attack carry the
					// counter past the target.
					if (JumpBlue >= JumpKillBlue) {
						AddAchievement (DataManager.Achievements.JumpXBlue, "Kill " + JumpKillBlue + " blue enemies using the jump ability");
						Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_JUMP_BLUE", 100, (bool success) => {
						});
						StartCoroutine (Pulsate ());
					}
				}
				break;
			case Enemy.Types.Yellow:
				if (DoesNotHaveAchievement (DataManager.Achievements.JumpXYellow)) {
					JumpYellow = JumpYellow + 1;
					DataManager.SetValue (Trackers.jumpyellow, JumpYellow);
					ReportAchievementGameCenter (DataManager.Achievements.JumpXYellow, ((float)DataManager.GetInt (AchievementManager.Trackers.jumpyellow) / (float)JumpKillYellow) * 100);
					if (JumpYellow >= JumpKillYellow) {
						AddAchievement (DataManager.Achievements.JumpXYellow, "Kill " + JumpKillYellow + " yellow enemies using the jump ability");
						Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_JUMP_YELLOW", 100, (bool success) => {
						});
						StartCoroutine (Pulsate ());
					}
				}
				break;
			case Enemy.Types.Orange:
				if (DoesNotHaveAchievement (DataManager.Achievements.JumpXOrange)) {
					JumpOrange = JumpOrange + 1;
					DataManager.SetValue (Trackers.jumporange, JumpOrange);
					ReportAchievementGameCenter (DataManager.Achievements.JumpXOrange, ((float)DataManager.GetInt (AchievementManager.Trackers.jumporange) / (float)JumpKillOrange) * 100);
					if (JumpOrange >= JumpKillOrange) {
						AddAchievement (DataManager.Achievements.JumpXOrange, "Kill " + JumpKillOrange + " orange enemies using the jump ability");
						Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_JUMP_ORANGE", 100, (bool success) => {
						});
						StartCoroutine (Pulsate ());
					}
				}
				break;
			case Enemy.Types.Red:
				if (DoesNotHaveAchievement (DataManager.Achievements.JumpXRed)) {
					JumpRed = JumpRed + 1;
					DataManager.SetValue (Trackers.jumpred, JumpRed);
					ReportAchievementGameCenter (DataManager.Achievements.JumpXRed, ((float)DataManager.GetInt (AchievementManager.Trackers.jumpred) / (float)JumpKillRed) * 100);
					if (JumpRed >= JumpKillRed) {						
						AddAchievement (DataManager.Achievements.JumpXRed, "Kill " + JumpKillRed + " red enemies using the jump ability");
						Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_JUMP_RED", 100, (bool success) => {
						});
						StartCoroutine (Pulsate ());
					}
				}
				break;
			}
		}
	}
	/// <summary>
	/// Same counting as JumpKills, kept in the separate range counters and range achievements;
	/// enemy types outside the four colors are ignored.
	/// </summary>
	public void RangeKills(List<Enemy>enemies)
	{
		List<Enemy> enemiesToKill = enemies.FindAll(delegate(Enemy e) {return e.HitPoints==1;});
		for (int i = 0; i < enemiesToKill.Count; i++) {
			switch (enemiesToKill [i].Type) {
			case Enemy.Types.Blue:
				if (DoesNotHaveAchievement (DataManager.Achievements.RangeXBlue)) {
					RangeBlue = RangeBlue + 1;
					DataManager.SetValue (Trackers.rangeblue, RangeBlue);
					// The saved counter was written just above, so reading it back gives the same
					// value as RangeBlue. For example, 7 of 20 reports 35.
					ReportAchievementGameCenter (DataManager.Achievements.RangeXBlue, ((float)DataManager.GetInt (AchievementManager.Trackers.rangeblue) / (float)RangeKillBlue) * 100);
					if (RangeBlue >= RangeKillBlue) {
						AddAchievement (DataManager.Achievements.RangeXBlue, "Kill " + RangeKillBlue + " blue enemies using the range ability");
						Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_RANGE_BLUE", 100, (bool success) => {
						});
						StartCoroutine (Pulsate ());
					}
				}
				break;
			case Enemy.Types.Yellow:
				if (DoesNotHaveAchievement (DataManager.Achievements.RangeXYellow)) {
					RangeYellow = RangeYellow + 1;
					DataManager.SetValue (Trackers.rangeyellow, RangeYellow);
					ReportAchievementGameCenter (DataManager.Achievements.RangeXYellow, ((float)DataManager.GetInt (AchievementManager.Trackers.rangeyellow) / (float)RangeKillYellow) * 100);
					if (RangeYellow >= RangeKillYellow) {
						AddAchievement (DataManager.Achievements.RangeXYellow, "Kill " + RangeKillYellow + " yellow enemies using the range ability");
						Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_RANGE_YELLOW", 100, (bool success) => {
						});
						StartCoroutine (Pulsate ());
					}
				}
				break;
			case Enemy.Types.Orange:
				if (DoesNotHaveAchievement (DataManager.Achievements.RangeXOrange)) {
					RangeOrange = RangeOrange + 1;
					DataManager.SetValue (Trackers.rangeorange, RangeOrange);
					ReportAchievementGameCenter (DataManager.Achievements.RangeXOrange, ((float)DataManager.GetInt (AchievementManager.Trackers.rangeorange) / (float)RangeKillOrange) * 100);
					if (RangeOrange >= RangeKillOrange) {
						AddAchievement (DataManager.Achievements.RangeXOrange, "Kill " + RangeKillOrange + " orange enemies using the range ability");
						Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_RANGE_ORANGE", 100, (bool success) => {
						});
						StartCoroutine (Pulsate ());
					}
				}
				break;
			case Enemy.Types.Red:
				if (DoesNotHaveAchievement (DataManager.Achievements.RangeXRed)) {
					RangeRed = RangeRed + 1;
					DataManager.SetValue (Trackers.rangered, RangeRed);
					ReportAchievementGameCenter (DataManager.Achievements.RangeXRed, ((float)DataManager.GetInt (AchievementManager.Trackers.rangered) / (float)RangeKillRed) * 100);
					if (RangeRed >= RangeKillRed) {						
						AddAchievement (DataManager.Achievements.RangeXRed, "Kill " + RangeKillRed + " red enemies using the range ability");
						Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_RANGE_RED", 100, (bool success) => {
						});
						StartCoroutine (Pulsate ());
					}
				}
				break;
			}
		}
	}
	/// <summary>
	/// Counts every enemy in the list with no hit-point filter, because each one passed counts as
	/// killed by the barrel. The running total feeds three lifetime tiers, and this call's count
	/// feeds three single-explosion tiers.
	/// </summary>
	public void ExplosiveBarrelKills(List<Enemy>enemies){
		// The total is saved before the checks, so the awards below see the new value. For
		// example, 8 plus 4 gives 12.
		DataManager.SetValue(Trackers.barrelKills, DataManager.GetInt(Trackers.barrelKills) + enemies.Count);
		// Independent ifs checked from highest tier down. With thresholds 5, 10 and 20, a total
		// rising from 8 to 12 awards tier 2 and, if it is missing, tier 1 in the same call.
		if(DoesNotHaveAchievement(DataManager.Achievements.BarrelKill3) && DataManager.GetInt(AchievementManager.Trackers.barrelKills) >= ExploseKill3){
			AddAchievement(DataManager.Achievements.BarrelKill3, "Kill "+ExploseKill3+" enemies using the explosive barrels.");
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_BARREL_KILL_3",100, (bool success) => {
			});
			StartCoroutine(Pulsate());
		}
		if(DoesNotHaveAchievement(DataManager.Achievements.BarrelKill2) && DataManager.GetInt(AchievementManager.Trackers.barrelKills) >= ExploseKill2){
			AddAchievement(DataManager.Achievements.BarrelKill2, "Kill "+ExploseKill2+" enemies using the explosive barrels.");
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_BARREL_KILL_2",100, (bool success) => {
			});
			StartCoroutine(Pulsate());
		}
		if(DoesNotHaveAchievement(DataManager.Achievements.BarrelKill1) && DataManager.GetInt(AchievementManager.Trackers.barrelKills) >= ExploseKill1){
			AddAchievement(DataManager.Achievements.BarrelKill1, "Kill "+ExploseKill1+" enemies using the explosive barrels.");
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_BARREL_KILL_1",100, (bool success) => {
			});
			StartCoroutine(Pulsate());
		}

		// Measured against only the enemies in this one call, so single-explosion tiers do not add
		// up across explosions.
		if(DoesNotHaveAchievement(DataManager.Achievements.BarrelMultiKill1) && enemies.Count >= ExploseMultiKill1){
			AddAchievement(DataManager.Achievements.BarrelMultiKill1, "Kill "+ExploseMultiKill1+" enemies with one explosion.");
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_BARREL_MULTI_KILL_1",100, (bool success) => {
			});
			StartCoroutine(Pulsate());
		}
		if(DoesNotHaveAchievement(DataManager.Achievements.BarrelMultiKill2) && enemies.Count >= ExploseMultiKill2){
			AddAchievement(DataManager.Achievements.BarrelMultiKill2, "Kill "+ExploseMultiKill2+" enemies with one explosion.");
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_BARREL_MULTI_KILL_2",100, (bool success) => {
			});
			StartCoroutine(Pulsate());
		}
		if(DoesNotHaveAchievement(DataManager.Achievements.BarrelMultiKill3) && enemies.Count >= ExploseMultiKill3){
			AddAchievement(DataManager.Achievements.BarrelMultiKill3, "Kill "+ExploseMultiKill3+" enemies with one explosion.");
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_BARREL_MULTI_KILL_3",100, (bool success) => {
			});
			StartCoroutine(Pulsate());
		}
	}
	public void SaveTrackers(){}
	public void ReportAchievementGameCenter(DataManager.Achievements achievement, double progress){}
	/// <summary>
	/// Logs whether a report succeeded; its bool parameter has the shape of a Social completion
	/// callback.
	/// </summary>
	public void ReportAchievement(bool result){
		if (result) {
			Debug.Log ("Successfully reported achievement progress");
		} else {
			Debug.Log ("Failed to report achievement");
		}
	}
	/// <summary>
	/// Deletes every stored achievement text, so DoesNotHaveAchievement returns true for each one
	/// again. The loop assumes the enum runs from 0 to COUNT-1 with no gaps.
	/// </summary>
	public static void DeleteAchievements(){
		// Loops over every achievement entry by integer cast.
		for (int i = 0; i < (int)DataManager.Achievements.COUNT; i++) {
			DataManager.Delete ((DataManager.Achievements)i);
		}
	}
	/// <summary>
	/// Logs each achievement's stored text in enum order; an unearned one logs an empty or null
	/// string.
	/// </summary>
	public void DebugAchievements(){
		for (int i = 0; i < (int)DataManager.Achievements.COUNT; i++) {
			Debug.Log (DataManager.GetString ((DataManager.Achievements)i));
		}
	}
	/// <summary>
	/// This is the only test of whether an achievement is earned: a null or empty stored string
	/// means not earned.
	/// </summary>
	public static bool DoesNotHaveAchievement(DataManager.Achievements achievement){
		return string.IsNullOrEmpty (DataManager.GetString (achievement));
	}
	/// <summary>
	/// Stores the description as the achievement's value. Because the text is non-empty, this is
	/// what marks the achievement earned for DoesNotHaveAchievement.
	/// </summary>
	public static void AddAchievement(DataManager.Achievements achievement, string achievementText){
		Debug.Log ("You\'ve received this achievement: "+achievement+" : "+achievementText);
		DataManager.SetValue (achievement, achievementText);
	}
	/// <summary>
	/// Briefly grows and shrinks the "GCButton" object after a 1-second delay, then restores its
	/// exact starting scale. The object must exist by then.
	/// </summary>
	public IEnumerator Pulsate(){
		yield return new WaitForSeconds (1);
		GameObject go;
		go = GameObject.Find ("GCButton");
		Vector3 startScale = go.transform.localScale;
		float t = 0.0f;
		// The loop runs while t <= 1/1.5, about 0.67 seconds. Over that time sin(t*pi*1.5) rises
		// from 0 to 1 and back to 0.
		float rate = 1.5f;
		while (t <= 1f / rate) {
			// The added term scales the current size, not the start size, so growth builds on
			// itself. With a start scale of 1 and sin at 1, one frame gives 1/2.5 + 1 = 1.4.
			go.transform.localScale = new Vector3(Mathf.Sin(t*Mathf.PI*rate) * go.transform.localScale.x / 2.5f + startScale.x,
				Mathf.Sin(t*Mathf.PI*rate) * go.transform.localScale.y / 2.5f + startScale.y,
				Mathf.Sin(t*Mathf.PI*rate) * go.transform.localScale.z / 2.5f + startScale.z);
			t += Time.deltaTime;
			yield return null;
		}
		// Setting startScale at the end removes whatever growth the last frame left.
		go.transform.localScale = startScale;
	}

	/// <summary>
	/// Entry point after each attack, in Main or Quick mode only. Nothing runs once the hero's
	/// level is cleared.
	/// </summary>
	public void OnAttackAchievement(List<Enemy>enemies,MyHero.States state){
		if (CellGrid.Instance.GameMode == CellGrid.GameModes.Main || CellGrid.Instance.GameMode == CellGrid.GameModes.Quick) {
			if(!CellGrid.Instance.Hero.levelCleared){
				// Runs first, but it only acts in Main mode; in Quick mode it does nothing here.
				ConsecutiveKillsForTurn(enemies);
				// No-kill color flags are only updated while the saved level is below 9; kills at
				// later levels leave them unchanged.
				if(DataManager.GetInt(DataManager.SaveData.level) < 9){
					TrackReachWithoutKillingColor (enemies);
				}
				MultiKill(enemies);
				// Only jump and range attacks count toward the color kill tallies; other states
				// skip both.
				switch (state) {
				case MyHero.States.Jump:
					JumpKills(enemies);
					break;
				case MyHero.States.RangeAttack:
					RangeKills(enemies);
					break;
				}
				SaveTrackers();
			}
		}
	}
	/// <summary>
	/// Runs the three level-end checks. Each does its own mode test: the no-upgrade check runs in
	/// Quick mode, and the color and level checks in Main mode.
	/// </summary>
	public void OnLevelEndAchievement(){
		ReachedWithoutUpgrade ();
		ReachWithoutKillingColor ();
		LevelReach ();
	}
}
