/*
 * Drives tutorial prompts on the grid. A singleton that persists across scene loads finds four UI
 * objects by name. Its coroutines clear both lines of text, fade in the top text and then the
 * bottom text after set delays, and finally highlight either the next cell or an ability button.
 * Wait stays true while a prompt sequence is running. Static helpers mark an enemy's attack range
 * and look up cells by offset coordinate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour
{
	public static TutorialManager Instance;
	
	[HideInInspector]
	public Text TopText, BottomText;
	public Image TopImage, BottomImage;
	
	[Range(0f, 3f)]
	public float StartDelay;
	[Range(0f, 3f)]
	public float TopTextFade;
	[Range(0f, 3f)]
	public float TextDelay;
	[Range(0f, 3f)]
	public float BottomTextFade;
	[Range(0f, 3f)]
	public float PulseDelay;
	
	public int Step = 1;
	public int Scene = 1;
	
	[HideInInspector]
	public Cell NextCell;
	
	public bool Wait = false;
	
	/// <summary>
	/// Only the first instance becomes Instance and survives scene loads. Every later Awake still
	/// re-runs Initialize on that first instance, so its UI references point to the objects in the
	/// newly loaded scene.
	/// </summary>
	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		Instance.Initialize();
	}
	
	/// <summary>
	/// GameObject.Find returns null when no object has the given name, and GetComponent on that
	/// null then throws.
	/// </summary>
	public void Initialize()
	{
		TopText = GameObject.Find("TutorialText").GetComponent<Text>();
		BottomText = GameObject.Find("TutorialText2").GetComponent<Text>();
		TopImage = GameObject.Find("TopImage").GetComponent<Image>();
		BottomImage = GameObject.Find("BottomImage").GetComponent<Image>();
	}
	
	public void CallSetNextCell(string toptext, string bottomtext, Cell nextcell, bool attack = false)
	{
		StartCoroutine(SetNextCell(toptext, bottomtext, nextcell, attack));
	}
	
	/// <summary>
	/// Before any text changes, this yields each frame until the grid transition stops lightening.
	/// </summary>
	public IEnumerator SetNextCell(string toptext, string bottomtext, Cell nextcell, bool attack)
	{
		while(CellGrid.Instance._transition.BusyLightening) yield return null;
		ClearText();
		Wait = true;
		yield return new WaitForSeconds(StartDelay);
		// Yielding the nested coroutine waits until the fade finishes, so the two texts appear one
		// after the other.
		yield return StartCoroutine(SetTopText(toptext, TopTextFade));
		yield return new WaitForSeconds(TextDelay);
		yield return StartCoroutine(SetBottomText(bottomtext, BottomTextFade));
		yield return new WaitForSeconds(PulseDelay);
		MarkNextMovableStep(nextcell);
		if(attack){nextcell.MarkAsAttackablePath();}
		Wait = false;
	}
	
	public void CallSetNextButton(string toptext, string bottomtext, MyHero.Ability nextability)
	{
		StartCoroutine(SetNextButton(toptext, bottomtext, nextability));
	}
	
	public IEnumerator SetNextButton(string toptext, string bottomtext, MyHero.Ability nextability)
	{
		ClearText();
		Wait = true;
		yield return new WaitForSeconds(StartDelay);
		yield return StartCoroutine(SetTopText(toptext, TopTextFade));
		yield return new WaitForSeconds(TextDelay);
		yield return StartCoroutine(SetBottomText(bottomtext, BottomTextFade));
		yield return new WaitForSeconds(PulseDelay);
		MyHero.pulsateButton = true;
		// The pulse coroutine is not awaited, so Wait clears at once while the button keeps
		// pulsing.
		StartCoroutine(CellGrid.Instance.Hero.FindAbility(nextability).Pulsate(nextability.Button.transform, CellGrid.Instance.Hero.ButtonScaler, 2, nextability.Button.transform.localScale));
		nextability.Button.interactable = true;
		Wait = false;
	}
	
	public IEnumerator SetTopText(string text, float fadeTimer)
	{
		TopText.text = text;
		
		float timer = 0;
		// With fadeTimer 0 the loop is skipped: the text becomes opaque at once and the image's
		// alpha is left unchanged.
		while(timer < fadeTimer)
		{
			// Alpha rises linearly from 0 to 1; with a 2 second fade, 0.5 s gives 0.25.
			float alpha = timer.Equals(0) ? 0 : timer / fadeTimer;
			TopImage.color = new Color(TopImage.color.r, TopImage.color.g, TopImage.color.b, 0.5f);
			TopText.color = new Color(TopText.color.r, TopText.color.g, TopText.color.b, alpha);
			timer += Time.deltaTime;
			yield return null;
		}
		// The last frame's ratio stays below 1, so full opacity is set here.
		TopText.color = new Color(TopText.color.r, TopText.color.g, TopText.color.b, 1);
	}
	
	public IEnumerator SetBottomText(string text, float fadeTimer)
	{
		BottomText.text = text;
		
		float timer = 0;
		while(timer < fadeTimer)
		{
			float alpha = timer.Equals(0) ? 0 : timer / fadeTimer;
			BottomImage.color = new Color(BottomImage.color.r, BottomImage.color.g, BottomImage.color.b, 0.5f);
			BottomText.color = new Color(BottomText.color.r, BottomText.color.g, BottomText.color.b, alpha);
			timer += Time.deltaTime;
			yield return null;
		}
		BottomText.color = new Color(BottomText.color.r, BottomText.color.g, BottomText.color.b, 1);
	}
	
	/// <summary>
	/// The whole path is marked first. Red enemies then unmark path cells adjacent to themselves.
	/// Attackable cells are marked last, so adjacent ones get that mark back.
	/// </summary>
	public static void DisplayEnemyRange(Enemy enemy)
	{
		List<Cell> path = enemy.FindAttackPath(CellGrid.Instance.Cells);
		List<Cell> attackable = enemy.RemoveObstaclesFrom(path, new List<Cell>{CellGrid.Instance.Hero.Cell});
		
		// Occupied cells are dropped, except the hero's cell.
		attackable.RemoveAll(c => c.IsTaken && !c.Equals(CellGrid.Instance.Hero.Cell));
		
		foreach(Cell c in path)
		{
			c.MarkAsAttackPath();
		}
		if(enemy.Type.Equals(Enemy.Types.Red))
		{
			foreach(Cell c in path.FindAll(c => {return enemy.Cell.CheckAdjacency(c, CellGrid.Instance.Cells);}))
			{
				c.UnMark();
			}
		}
		foreach(Cell c in attackable)
		{
			c.MarkAsAttackablePath();
		}
	}

	/// <summary>
	/// The cell is kept in NextCell so StopPulse can unmark it later. With MySquare.dontHighlight
	/// set, the cell is still marked reachable but does not pulse.
	/// </summary>
	public void MarkNextMovableStep(Cell cell)
	{
		NextCell = cell;
		NextCell.MarkAsReachable();
		if(!MySquare.dontHighlight)
		{
			NextCell.Pulsating = true;
			NextCell.CallPulse(0.25f, 2.5f, 0.75f);
		}
	}
	
	/// <summary>
	/// This acts on NextCell, which is null until MarkNextMovableStep has run.
	/// </summary>
	public void StopPulse()
	{
		NextCell.Pulsating = false;
		NextCell.UnMark();
	}
	
	public void ClearText()
	{
		BottomText.text = string.Empty;
		TopText.text = string.Empty;
	}
	
	/// <summary>
	/// List.Find returns null if no cell has offset (x, y).
	/// </summary>
	public static Cell GetCell(int x, int y)
	{
		return CellGrid.Instance.Cells.Find(c => c.OffsetCoord.Equals(new Vector2(x, y)));
	}
}
