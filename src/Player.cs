using UnityEngine;

/// <summary>
/// Use this class as base for all player classes.
/// 
/// Play is called when the turn of this player starts.
/// </summary>
public abstract class Player : MonoBehaviour
{
	public int PlayerNumber;

	protected Player()
	{
	}

	public virtual void Play(CellGrid cellGrid)
	{
		// Selects units by the grid's CurrentPlayerNumber, not this player's PlayerNumber. The two
		// agree only when called for the current player.
		CellGrid.Instance.Units.FindAll(u => u.PlayerNumber.Equals(CellGrid.Instance.CurrentPlayerNumber)).ForEach(u => u.OnTurnStart());
	}
}
