/*
 * Plays an enemy side's turn. Play switches the grid to the turn-changing state and starts the
 * current player's units, then ends the turn at once if the level is ending, or runs PlayGame.
 * PlayGame moves or attacks with each unstunned enemy, then returns the grid to waiting for input
 * and ends the turn. Cell IsTaken, unit Finished and hero onHit flags carry results between these
 * steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class NaiveAiPlayer : Player
{
	private System.Random _rnd;

	public NaiveAiPlayer()
	{
		_rnd = new System.Random();
	}

	public override void Play(CellGrid cellGrid)
	{
		cellGrid.CellGridState = new CellGridStateTurnChanging(cellGrid);
		base.Play(cellGrid);

		if (CellGrid.Instance.EndingLevel == true)
		{
			StartCoroutine(CellGrid.Instance.EndTurn());
		}else {
			StartCoroutine(PlayGame());
		}
	}

	/// <summary>
	/// All enemy units start to attack.
	/// First units move, then attack.
	/// </summary>
	IEnumerator PlayGame()
	{
		// The list is fixed at turn start and leaves out stunned units, so an enemy that StunCheck
		// wakes this turn first acts next turn. StunCheck runs alongside and is not awaited.
		var enemies = CellGrid.Instance.Units.FindAll(u => u.PlayerNumber.Equals(PlayerNumber)).Select(unit => (Enemy)unit).Where(u => u.Stunned == false).ToList();
		
		StartCoroutine(StunCheck(CellGrid.Instance.Units.FindAll(u => u.PlayerNumber.Equals(PlayerNumber)).Select(unit => (Enemy)unit).ToList()));
		
		if (CellGrid.Instance.Obstacles.Count != 0) {

			MyHero hero = CellGrid.Instance.Hero;
			
			Enemy idleEnemy = null, enemyAttack = null;
			
			if (hero.HitPoints > 0) {
				foreach (Enemy e in enemies) {
					// An enemy that can already attack is passed null. Otherwise
					// GetTargetDestination picks its cell and sets Finished, which ends the wait
					// below.
					if (!e.Stunned && e.HitPoints>0)
						StartCoroutine(e.MovePathTowards(CanAttack(e) ? null : GetTargetDestination(e, new List<Cell>())));
					// Moves on once the enemy has started moving, has finished, or has attacked.
					// Leaving on movement does not wait for the move to end.
					while (true) {
						if (e.isMoving) {
							break;
						}
						if (e.Finished == true) {
							break;
						} else {
							if (CanAttack(e)) {
								if (hero.HitPoints > 0) {
									// Armor is subtracted from the attack and floored at zero:
									// attack 3 against armor 1 deals 2, and against armor 5 deals
									// 0.
									if (hero.armor <= 0)
										StartCoroutine(hero.Defend(e, e.AttackFactor));
									else 
										StartCoroutine(hero.Defend(e, Math.Max(e.AttackFactor - hero.armor, 0)));
									e.Attack();
								}
								else if (enemyAttack==null) {
									enemyAttack=e;
								}
								hero.onHit = false;
								CellGrid.Instance.Lives.UpdateHealth();
								break;
							} else {
								// Holds the last enemy that could neither move nor attack. If it is
								// ranged, it may still turn and fire.
								idleEnemy = e;
								break;
							}
						}
					}
				}
				if (!hero.onHit&&enemyAttack!=null) {
					if (hero.armor <= 0) {
						StartCoroutine(hero.Defend(enemyAttack, enemyAttack.AttackFactor));
					}
					else {
						StartCoroutine(hero.Defend(enemyAttack, Math.Max(enemyAttack.AttackFactor - hero.armor, 0)));
					}
					CellGrid.Instance.Lives.UpdateHealth();
					enemyAttack.Attack();
				}
				else if (idleEnemy != null&&!hero.onHit) {
					StartCoroutine(idleEnemy.Animator.MoveDirection.Rotate(hero.Cell));
					if (idleEnemy is EnemyRange) {
						float angle = idleEnemy.GetComponent<EnemyRange>().CalculateAngle(idleEnemy.Animator.MoveDirection, hero.Cell);
						// A ranged enemy fires only when the hero already lies within its variation
						// angle as it starts to turn.
						if (angle <= idleEnemy.GetComponent<EnemyRange>().variation) {
							idleEnemy.Attack();
						}
						hero.onHit=false;
					}
				}

				// The turn waits for an animation only when a held enemy exists.
				if (enemyAttack != null)
					yield return new WaitUntil(enemyAttack.Animator.NotMoving);
			}
		}
		
		// Also reached at once when the grid has no obstacles or the hero has no hit points.
		CellGrid.Instance.CellGridState = new CellGridStateWaitingForInput(CellGrid.Instance);
		
		StartCoroutine(CellGrid.Instance.EndTurn());
	}

	/// <summary>
	/// Dead units leave the grid's unit list and finished ones are skipped. Stunned ones wake at
	/// StunDuration 0 or lose one turn of stun. A count of 2 wiggles and becomes 1, next turn drops
	/// quietly to 0, and the turn after that the enemy wakes.
	/// </summary>
	IEnumerator StunCheck(List<Enemy> units) {
		for (int i = 0; i<units.Count; i++) {
			Enemy unit = units[i];
			if (unit.HitPoints==0) {
				if (CellGrid.Instance.Units.Contains(unit)) {
					CellGrid.Instance.Units.Remove(unit);
				}				
			}else {
				if (unit.Finished==true) {
				}else {
					if (unit.Stunned==true) {				
						EnemyAnimator enemyAnimator=unit.GetComponent<EnemyAnimator>();
						if (unit.StunDuration.Equals(0)) {
							if (unit.HitPoints == 0) {
								if (CellGrid.Instance.Units.Contains (unit)) {
									CellGrid.Instance.Units.Remove (unit);
								}	
							}else {
								unit.Stunned = false;								
								float wiggle=UnityEngine.Random.Range(enemyAnimator.MinWiggle,enemyAnimator.MaxWiggle);
								StartCoroutine(AudioManager.PlaySound(unit.Audio, AudioManager.Instance.EnemyReturn,0f));								
								enemyAnimator.CallWiggle(2,new Vector2 (wiggle,wiggle),enemyAnimator.WiggleSpeed,Vector2.zero);
								StartCoroutine(enemyAnimator.Jump(unit.transform, enemyAnimator.StunJumpTimes, enemyAnimator.StunJumpHeight,enemyAnimator.StunJumpSpeed));
								unit.SetModelState("Black");							
							}
						}
						else {
							if (unit.HitPoints == 0) {
								if (CellGrid.Instance.Units.Contains (unit)) {
									CellGrid.Instance.Units.Remove (unit);
								}						
							}else {
								if (!unit.StunDuration.Equals(1)) {
									enemyAnimator.CallWiggle(2,new Vector2 (enemyAnimator.MinWiggle,enemyAnimator.MaxWiggle),enemyAnimator.WiggleSpeed, Vector2.zero);									
								}
								unit.StunDuration--;	
								// Each unit's animation must stop before the next unit is handled.
								yield return new WaitUntil(unit.Animator.NotMoving);
							}
						}
					}
				}	
			}
		}	
	}	
	
	#region helper methods
	/// <summary>
	/// Filters the cells of the unit's attack pattern through RemoveObstaclesFrom, with the hero's
	/// cell passed as unavailable, then asks IsUnitAttackable whether the hero can be hit from
	/// there.
	/// </summary>
	private bool CanAttack(Unit unit)
	{
		var unavailableCells = new List<Cell>();
		
		var pathToTargetUnit = unit.FindAttackPath(CellGrid.Instance.Cells);
		unavailableCells.Add(CellGrid.Instance.Hero.Cell);
		pathToTargetUnit = unit.RemoveObstaclesFrom(pathToTargetUnit, unavailableCells);
		
		return unit.IsUnitAttackable(CellGrid.Instance.Hero, pathToTargetUnit);
	}
	
	//doesn't rotate targetCell == null;
	public IEnumerator RotateAllEnemies(List<Enemy> enemies, List<Cell> targetCells) {
		
		// targetCells is read in step with enemies, so it needs an entry for each enemy.
		int spot = 0; //used to index target cells
		foreach (var enemy in enemies) {
			if (targetCells [spot] != null) {
				StartCoroutine(enemy.Animator.MoveDirection.Rotate (targetCells [spot]));
			}
			spot++;
		}
		Debug.Log (CellGrid.Instance.NoEnemiesRotating ());
		yield return new WaitUntil (CellGrid.Instance.NoEnemiesRotating);
		Debug.Log (CellGrid.Instance.NoEnemiesRotating ());
	}
	
	
	/// <summary>
	/// Returns the cell the enemy moves to, or null. Candidates are the cells its attack pattern
	/// covers from the hero's cell, nearest first. A chosen cell sets Finished and moves the
	/// IsTaken flag.
	/// </summary>
	private Cell GetTargetDestination(Unit unit, List<Cell> unavailableCells)
	{
		Cell targetDestination = null;
		var edges = unit.GetGraphEdges(CellGrid.Instance.Cells, unavailableCells);
		
		var currentCell = unit.Cell;
		// The unit stands on the hero's cell only while the pattern is read, and is put back
		// before distances use unit.Cell.
		unit.Cell = CellGrid.Instance.Hero.Cell;
		
		var pathToTargetUnit = new List<Cell>(unit.FindAttackPath(CellGrid.Instance.Cells));
		pathToTargetUnit = unit.RemoveObstaclesFrom(pathToTargetUnit, new List<Cell> { CellGrid.Instance.Hero.Cell });
		
		unit.Cell = currentCell;
		
		// A cell already reserved by an earlier enemy this turn is not picked as the goal.
		pathToTargetUnit.RemoveAll(c => c.IsTaken && c != CellGrid.Instance.Hero.Cell);
		pathToTargetUnit = pathToTargetUnit.Except(unavailableCells).ToList();
		
		pathToTargetUnit = pathToTargetUnit.OrderBy(h => unit.Cell.GetDistance(h)).ToList();
		
		List<Cell> path = null;
		Cell currentPathStart;
		
		// path starts null, so the nearest candidate's path is taken on the first pass and the
		// loop ends there.
		for (var i = 0; i < pathToTargetUnit.Count; i++)
		{
			currentPathStart = pathToTargetUnit[i];
			var currentPath = unit.FindPath(edges, currentPathStart);
			if ((path != null) && (currentPath.Count <= 0 || currentPath.Sum(h => h.MovementCost) >= path.Sum(h => h.MovementCost)))
			{
				continue;
			}
			
			path = currentPath;
			break;
		}
		if (path != null&&path.Count>0)
		{
			
			// Takes the first cell on that path whose cost is above zero and no more than the
			// MovementCost of the unit's own cell. With a budget of 2, a cell costing 3 is skipped
			// and one costing 2 is taken. The grid's first exit cell is never taken.
			for (int k=0;k<path.Count;k++)
			{
				currentPathStart=path[k];
				var tempPath = unit.FindPath(edges, currentPathStart);
				var tempMove = tempPath.Sum(h => h.MovementCost);
				if (tempMove>0&&tempMove<=unit.Cell.MovementCost) {
					if (currentPathStart.Equals(CellGrid.Instance.Cells.Find(c=>c.IsExit))) { //remove if u are moving onto an exit but are not an exit. else set as target destination
					}
					else {
						if (unit.HitPoints == 0) { 
							if (CellGrid.Instance.Units.Contains(unit)) {
								CellGrid.Instance.Units.Remove(unit); //removes enemies with 0 health (basically recently killed)
							}
						}
						else {
							unit.Finished = true;
							targetDestination = currentPathStart;
							break;
						}
					}
				}
			}			
		}else {
			// Without a path, the enemy steps to the free, non-exit neighbour nearest the hero, if
			// there is one.
			List<Cell> freeNeighbours=unit.Cell.GetNeighbours(CellGrid.Instance.Cells);
			freeNeighbours.RemoveAll(c=>c.IsTaken||c.IsExit); //the only time the enemy attacks is when it is attacking the hero, therefore no use for the hero cell
			if (freeNeighbours.Count>0) {
				if (unit.HitPoints==0) {
					if (CellGrid.Instance.Units.Contains(unit)) {
						CellGrid.Instance.Units.Remove(unit);
					}
				}
				Cell nearest=CellGrid.Instance.Hero.Cell.GetNearest(freeNeighbours);
				unit.Finished = true;
				targetDestination = nearest;
			}
			
		}
		
		
		// Reserving the cell here lets later enemies in the same turn see it as taken.
		if (targetDestination != null)
		{
			unit.Cell.IsTaken = false;
			targetDestination.IsTaken = true;
		}
		
		return targetDestination;
	}
	#endregion
}
