/*
 * Turns W/A/S/D and arrow key presses into clicks on the grid cell next to the hero. It only acts
 * when the grid is not transitioning, on the mouse-and-keyboard platform, on player 0's turn, with
 * the hero in its Move state and standing still, and with the arrow setting on.
 */
using UnityEngine;

public class KeyboardManager : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
    {
        if (!CellGrid.Instance.Hero.Equals(null) && CellGrid.Instance.NotTransitioning() && PlatformCheck.Instance.CurrentPlatform.Equals(PlatformCheck.Platform.MouseKeyboard))
        {
            // The arrow setting is stored as a string. bool.Parse accepts only "True" or "False",
            // in any case, and throws on any other value.
            if (CellGrid.Instance.CurrentPlayerNumber.Equals(0) && CellGrid.Instance.Hero.State.Equals(MyHero.States.Move) && bool.Parse(DataManager.GetString(DataManager.Settings.arrow)) && !CellGrid.Instance.Hero.isMoving)
            {
                // The neighbour is the cell whose OffsetCoord equals the hero's plus a unit
                // vector. For example, a hero at (3,4) pressing up targets (3,5). The cell must
                // exist and must not be an upgrade cell. The else-if chain handles at most one
                // direction per frame, checking up, then down, left and right.
                if((Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow)) && CellGrid.Instance.Cells.Find(c => c.OffsetCoord.Equals(CellGrid.Instance.Hero.Cell.OffsetCoord + Vector2.up)) != null && !CellGrid.Instance.Cells.Find(c => c.OffsetCoord.Equals(CellGrid.Instance.Hero.Cell.OffsetCoord + Vector2.up)).IsUpgrade)
                {
                    // The move goes through the current grid state's OnCellClicked, just like a
                    // mouse click on that cell.
                    CellGrid.Instance.CellGridState.OnCellClicked(CellGrid.Instance.Cells.Find(c => c.OffsetCoord.Equals(CellGrid.Instance.Hero.Cell.OffsetCoord + Vector2.up)));
                }
                else if ((Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow)) && CellGrid.Instance.Cells.Find(c => c.OffsetCoord.Equals(CellGrid.Instance.Hero.Cell.OffsetCoord + Vector2.down)) != null && !CellGrid.Instance.Cells.Find(c => c.OffsetCoord.Equals(CellGrid.Instance.Hero.Cell.OffsetCoord + Vector2.down)).IsUpgrade)
                {
                    CellGrid.Instance.CellGridState.OnCellClicked(CellGrid.Instance.Cells.Find(c => c.OffsetCoord.Equals(CellGrid.Instance.Hero.Cell.OffsetCoord + Vector2.down)));
                }
                else if ((Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow)) && CellGrid.Instance.Cells.Find(c => c.OffsetCoord.Equals(CellGrid.Instance.Hero.Cell.OffsetCoord + Vector2.left)) != null && !CellGrid.Instance.Cells.Find(c => c.OffsetCoord.Equals(CellGrid.Instance.Hero.Cell.OffsetCoord + Vector2.left)).IsUpgrade)
                {
                    CellGrid.Instance.CellGridState.OnCellClicked(CellGrid.Instance.Cells.Find(c => c.OffsetCoord.Equals(CellGrid.Instance.Hero.Cell.OffsetCoord + Vector2.left)));
                }
                else if ((Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow)) && CellGrid.Instance.Cells.Find(c => c.OffsetCoord.Equals(CellGrid.Instance.Hero.Cell.OffsetCoord + Vector2.right)) != null && !CellGrid.Instance.Cells.Find(c => c.OffsetCoord.Equals(CellGrid.Instance.Hero.Cell.OffsetCoord + Vector2.right)).IsUpgrade)
                {
                    CellGrid.Instance.CellGridState.OnCellClicked(CellGrid.Instance.Cells.Find(c => c.OffsetCoord.Equals(CellGrid.Instance.Hero.Cell.OffsetCoord + Vector2.right)));
                }
            }
        }
	}
}
