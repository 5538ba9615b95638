/*
 * Persistent singleton that loads the scene for the saved level, moving to the next scene variant
 * every CycleInterval levels and wrapping around the list. Main mode uses M_Variants and quick
 * mode uses Q_Variants; a saved level of 0 counts as 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

[Prefab("SceneChecker", true)]
public class SceneChecker : Singleton<SceneChecker>
{
	[Range(1,10)]
	public int CycleInterval;
	[Tooltip("Add here the scene names that the game cycles through. Double check the names.")]
	public List<string> M_Variants;
	[Tooltip("Add here the scene names that the game cycles through. Double check the names.")]
	public List<string> Q_Variants;

	public int Step{get;set;}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void LoadMain()
	{
		int lvl=DataManager.GetInt(DataManager.SaveData.level)==0? 1:DataManager.GetInt(DataManager.SaveData.level);
		if(lvl>CycleInterval)
		{
			// block is the zero-based group of CycleInterval levels. With interval 3, levels 4 to
			// 6 give block 1 and level 7 gives block 2; with two variants, block 2 wraps back to
			// index 0.
			int block=(lvl%CycleInterval).Equals(0)? lvl/CycleInterval-1:((lvl-lvl%CycleInterval)/CycleInterval);
			int SceneDex=block%M_Variants.Count;
			SceneManager.LoadScene(M_Variants[SceneDex]);
		}
		else
		{
			SceneManager.LoadScene(M_Variants[0]);
		}
	}
	public void LoadQuick()
	{
		// The quick-mode key joins the mode name, the enum's type name and the level value's name.
		int lvl=PlayerPrefs.GetInt(CellGrid.GameModes.Quick.ToString()+
			DataManager.SaveData.level.GetType().ToString()+DataManager.SaveData.level.ToString());
		lvl=lvl==0?1:lvl;
		if(lvl>CycleInterval)
		{
			int block=(lvl%CycleInterval).Equals(0)? lvl/CycleInterval-1:((lvl-lvl%CycleInterval)/CycleInterval);
			int SceneDex=block%Q_Variants.Count;
			SceneManager.LoadScene(Q_Variants[SceneDex]);
		}
		else
		{
			SceneManager.LoadScene(Q_Variants[0]);
		}
	}
}
