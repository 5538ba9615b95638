using UnityEngine;

/// <summary>
/// Use this class as a way for the user to provide input on the game.
/// </summary>
class HumanPlayer : Player
{

	/// <summary>
	/// Empty: a human turn waits for input. base.Play is not called, so OnTurnStart is not run from
	/// here.
	/// </summary>
	public override void Play(CellGrid cellGrid)
	{

	}
}
