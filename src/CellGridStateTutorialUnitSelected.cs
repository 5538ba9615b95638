/*
 * Runs the scripted tutorial while a unit is selected, with TutorialManager.Step deciding what
 * each click may do and which prompt is shown. OnStateEnter clears NextCell, refreshes the hero's
 * abilities, then, per step, points the player at the next target cell or ability button and sets
 * or clears global highlight flags. OnCellClicked and OnUnitClicked act only when the clicked
 * coordinate equals NextCell's, and some steps also require a given hero state; they then move or
 * attack and stop the pulse cue. A click anywhere else lands in a case that does nothing.
 * OnStateExit unmarks all cells.
 */
using System.Collections.Generic;
using UnityEngine;

public class CellGridStateTutorialUnitSelected : CellGridState
{
	/// <summary>
	/// Movement graph of the selected unit over the grid's cells, computed once in the constructor.
	/// </summary>
	Dictionary<Cell,Dictionary<Cell,int>> _graph;
	/// <summary>
	/// Prompt verb chosen by platform: "tap" on touch devices, "click" otherwise; the next field
	/// holds the capitalised form.
	/// </summary>
	string _selectControl;
	string _selectControlCapital;
	List<Unit> _step2Enemies=new List<Unit>();
	public CellGridStateTutorialUnitSelected(CellGrid cellGrid, Unit unit) : base(cellGrid) 
	{
		
		// Computed once for the unit this state was built with, so selecting another unit needs a
		// new state instance.
		_graph=unit.GetGraphEdges(cellGrid.Cells,null);

		_selectControl=PlatformCheck.Instance.CurrentPlatform.Equals(PlatformCheck.Platform.Touch)?"tap":"click";
		_selectControlCapital=PlatformCheck.Instance.CurrentPlatform.Equals(PlatformCheck.Platform.Touch)?"Tap":"Click";
    }

    public override void OnUnitClicked(Unit unit) {
		// While the tutorial is waiting, for example during hints or animations, or has no target
		// yet, clicks are ignored.
		if(TutorialManager.Instance.Wait || TutorialManager.Instance.NextCell==null)return; 
		// Only steps 5, 2 and 11 respond to unit clicks; every other step reaches default and does
		// nothing.
		int step=TutorialManager.Instance.Step;
		switch(step)
		{
		case 5:	
			// Step 5 reacts only when the clicked unit stands on the target cell and that cell is
			// (0,1): the enemy's range is shown and the tutorial switches to pointing at the jump
			// button.
			if(unit.Cell.OffsetCoord.Equals(TutorialManager.Instance.NextCell.OffsetCoord))
			{
				if(unit.Cell.OffsetCoord.Equals(new Vector2(0,1)))
				{
				// The cast requires the unit on this cell to be an Enemy; any other unit type
				// throws InvalidCastException.
				TutorialManager.DisplayEnemyRange((Enemy)unit);
				TutorialManager.Instance.StopPulse();
				TutorialManager.Instance.CallSetNextButton("物品可以用来激活                                        不同的能力",
					" 点击跳跃功能的"+
					"                                            按钮",CellGrid.Instance.Hero.jump);
				// Only this branch increments Step itself; the other branches change the target
				// without touching Step.
				TutorialManager.Instance.Step++;
				}else goto default;
			}else goto default;
			break;
		case 2:
			// Step 2 takes two unit clicks. First the enemy at (3,3), which shows its range and
			// retargets to the hero's cell (3,1). Then the hero at (3,1), which sets the highlight
			// flags and step2c, clears all marks and retargets to (3,2).
			if(unit.Cell.OffsetCoord.Equals(TutorialManager.Instance.NextCell.OffsetCoord))
			{
				if(unit.Cell.OffsetCoord.Equals(new Vector2(3,3)))
				{
					TutorialManager.DisplayEnemyRange((Enemy)unit);
					TutorialManager.Instance.StopPulse();
					TutorialManager.Instance.CallSetNextCell("每种敌人都有"+
						"                                   不同的攻击方式","          点击你自己           ",TutorialManager.GetCell(3,1));
				}else if(unit.Cell.OffsetCoord.Equals(new Vector2(3,1)))
				{
					highlightTile.enableHighlight=true;
					MySquare.dontHighlight=true;
					InstructionManager.step2c=true;
					TutorialManager.Instance.StopPulse();
					CellGrid.Instance.Cells.ForEach(c=>{c.UnMark();});

					TutorialManager.Instance.CallSetNextCell("通过上下左右移动到旁边的地板进行攻击敌人","向上滑动进行"+
						"                                        攻击敌人",TutorialManager.GetCell(3,2));
				}else goto default;
			}else goto default;
			break;
		case 11:
			// Step 11 fires only while the hero is in RangeAttack state: one range charge is spent
			// before the attack is called on the clicked unit, and then all marks are cleared.
			if(unit.Cell.OffsetCoord.Equals(TutorialManager.Instance.NextCell.OffsetCoord) &&
				CellGrid.Instance.Hero.State.Equals(MyHero.States.RangeAttack))
			{
				CellGrid.Instance.Hero.range.Amount--;
				CellGrid.Instance.Hero.CallRangeAttack(unit);
				TutorialManager.Instance.StopPulse();
				CellGrid.Instance.Cells.ForEach(c=>{c.UnMark();});
			}else goto default;
			break;
		default:
			break;
		}
     }
	/// <summary>
	/// Uses the same wait and null-target gate as OnUnitClicked. Steps 1 to 4, 7, 8, 10, 12, 13, 15
	/// and 16 move the hero onto the target cell, using either a random small-jump height or the
	/// fixed big-jump height. A click on any other cell jumps to case 5, which does nothing.
	/// </summary>
	public override void OnCellClicked(Cell cell) {
		if(TutorialManager.Instance.Wait || TutorialManager.Instance.NextCell==null)return; 
		int step=TutorialManager.Instance.Step;
		switch(step)
		{
		default:	break;
		case 1:	
			if(cell.OffsetCoord.Equals(TutorialManager.Instance.NextCell.OffsetCoord))
			{
				// A new small-jump height is drawn at random from the animator's min/max bounds on
				// every move.
				CellGrid.Instance.Hero.CallMove(cell,
					UnityEngine.Random.Range(CellGrid.Instance.Hero.Animator.SmallJumpHeightMin,CellGrid.Instance.Hero.Animator.SmallJumpHeightMax));
				TutorialManager.Instance.StopPulse();
			}else goto case 5;
			break;
		case 2:	
			if(cell.OffsetCoord.Equals(TutorialManager.Instance.NextCell.OffsetCoord))
			{
				// In step 2 the target starts as an enemy or the hero's own cell; a matching cell
				// click moves the hero only after OnUnitClicked has retargeted it to (3,2).
				if(TutorialManager.Instance.NextCell.OffsetCoord.Equals(new Vector2(3,2)))
				{
					CellGrid.Instance.Hero.CallMove(cell,
					UnityEngine.Random.Range(CellGrid.Instance.Hero.Animator.SmallJumpHeightMin,CellGrid.Instance.Hero.Animator.SmallJumpHeightMax));
					TutorialManager.Instance.StopPulse();
				}
			}else goto case 5;
			break;
		case 3:
			if(cell.OffsetCoord.Equals(TutorialManager.Instance.NextCell.OffsetCoord))
			{
				CellGrid.Instance.Hero.CallMove(cell,CellGrid.Instance.Hero.Animator.BigJumpHeight);
				TutorialManager.Instance.StopPulse();
			}else goto case 5;
			break;
		case 4:
			if(cell.OffsetCoord.Equals(TutorialManager.Instance.NextCell.OffsetCoord))
			{
				CellGrid.Instance.Hero.CallMove(cell,
					UnityEngine.Random.Range(CellGrid.Instance.Hero.Animator.SmallJumpHeightMin,CellGrid.Instance.Hero.Animator.SmallJumpHeightMax));
				TutorialManager.Instance.StopPulse();
			}else goto case 5;
			break;
		case 6:	
			// pulsateButton is cleared on every step-6 click, matching or not, because it is set
			// before the check.
			MyHero.pulsateButton=false;
			if(cell.OffsetCoord.Equals(TutorialManager.Instance.NextCell.OffsetCoord) &&
				CellGrid.Instance.Hero.State.Equals(MyHero.States.Jump))
			{
				// Step 6 needs the hero in Jump state; it spends one jump charge and then makes a
				// big-jump move.
				CellGrid.Instance.Hero.jump.Amount--;
				CellGrid.Instance.Hero.CallMove(cell,CellGrid.Instance.Hero.Animator.BigJumpHeight);
				TutorialManager.Instance.StopPulse();
			}else goto case 5;
			break;
		case 7:	
			if(cell.OffsetCoord.Equals(TutorialManager.Instance.NextCell.OffsetCoord))
			{
				CellGrid.Instance.Hero.CallMove(cell,CellGrid.Instance.Hero.Animator.BigJumpHeight);
				TutorialManager.Instance.StopPulse();
			}else goto case 5;
			break;
		case 8:
			if(cell.OffsetCoord.Equals(TutorialManager.Instance.NextCell.OffsetCoord))
			{
				CellGrid.Instance.Hero.CallMove(cell,
					UnityEngine.Random.Range(CellGrid.Instance.Hero.Animator.SmallJumpHeightMin,CellGrid.Instance.Hero.Animator.SmallJumpHeightMax));
				TutorialManager.Instance.StopPulse();
			}else goto case 5;
			break;
		// Shared no-op target for mismatched clicks; steps 5 and 9 accept no cell clicks at all.
		case 5:
		case 9:
			break;
		case 10:	
			if(cell.OffsetCoord.Equals(TutorialManager.Instance.NextCell.OffsetCoord))
			{
				CellGrid.Instance.Hero.CallMove(cell,
					UnityEngine.Random.Range(CellGrid.Instance.Hero.Animator.SmallJumpHeightMin,CellGrid.Instance.Hero.Animator.SmallJumpHeightMax));
				TutorialManager.Instance.StopPulse();
			}else goto case 5;
			break;
		case 12:	
			if(cell.OffsetCoord.Equals(TutorialManager.Instance.NextCell.OffsetCoord))
			{
				CellGrid.Instance.Hero.CallMove(cell,CellGrid.Instance.Hero.Animator.BigJumpHeight);
				TutorialManager.Instance.StopPulse();
			}else goto case 5;
			break;
		case 13:	
			if(cell.OffsetCoord.Equals(TutorialManager.Instance.NextCell.OffsetCoord))
			{
				CellGrid.Instance.Hero.CallMove(cell,
					UnityEngine.Random.Range(CellGrid.Instance.Hero.Animator.SmallJumpHeightMin,CellGrid.Instance.Hero.Animator.SmallJumpHeightMax));
				TutorialManager.Instance.StopPulse();
			}else goto case 5;
			break;	
			
		case 14:	
			if(cell.OffsetCoord.Equals(TutorialManager.Instance.NextCell.OffsetCoord)&&
				CellGrid.Instance.Hero.State.Equals(MyHero.States.RangeAttack))
			{
				// Step 14 needs RangeAttack state; it spends a range charge and sets the barrel
				// explosion flag instead of moving the hero.
				CellGrid.Instance.Hero.range.Amount--;
				ExplosiveBarrel.tutExplosion=true;
				TutorialManager.Instance.StopPulse();
			}else goto case 5;
			break;
		case 15:	
			if(cell.OffsetCoord.Equals(TutorialManager.Instance.NextCell.OffsetCoord))
			{
				CellGrid.Instance.Hero.CallMove(cell,
					UnityEngine.Random.Range(CellGrid.Instance.Hero.Animator.SmallJumpHeightMin,CellGrid.Instance.Hero.Animator.SmallJumpHeightMax));
				TutorialManager.Instance.StopPulse();
			}else goto case 5;
			break;
		case 16:	
			if(cell.OffsetCoord.Equals(TutorialManager.Instance.NextCell.OffsetCoord))
			{
				CellGrid.Instance.Hero.CallMove(cell,
					UnityEngine.Random.Range(CellGrid.Instance.Hero.Animator.SmallJumpHeightMin,CellGrid.Instance.Hero.Animator.SmallJumpHeightMax));
				TutorialManager.Instance.StopPulse();
			}else goto case 5;
			break;
		case 17:
			// Step 17 also requires the clicked cell to be (3,6), so a different NextCell would
			// never be accepted here.
			if (cell.OffsetCoord.Equals(TutorialManager.Instance.NextCell.OffsetCoord)&& cell.OffsetCoord.Equals(new Vector2(3,6)))
			{
				CellGrid.Instance.Hero.CallMove(cell,CellGrid.Instance.Hero.Animator.BigJumpHeight);
				TutorialManager.Instance.StopPulse();
			}else goto case 5;
			break;
		}
    }

    /// <summary>
    /// Replaces the base highlight: hovering only records the cell as the grid's Highlighted cell
    /// and deselecting clears it, so cell marks stay unchanged on hover.
    /// </summary>
    public override void OnCellSelected(Cell cell) 
	{
		CellGrid.Instance.Highlighted=cell;
		
    }
	public override void OnCellDeselected(Cell cell) 
	{
		CellGrid.Instance.Highlighted=null;
    }
    public override void OnStateEnter() 
	{
		// Cleared first so the click handlers ignore input until a step below sets a new target.
		// Steps 4, 8 and 13 set one only when the expected scene number is loaded, and default
		// sets none.
		TutorialManager.Instance.NextCell=null;
		CellGrid.Instance.Hero.UpdateAbility();

		// MySquare.dontHighlight is a static flag; steps 6, 7, 9, 10, 12 and 16 leave it as the
		// previous step set it.
		switch (TutorialManager.Instance.Step)
		{
		
		default:
			break;
		case 1:	
			MySquare.dontHighlight=true;
			TutorialManager.Instance.CallSetNextCell("欢迎"+
					"                                     来到新手教程！","向上滑动"+
				"                                     前行",TutorialManager.GetCell(3,1));

			break;
		case 2:	
			MySquare.dontHighlight=false;
			TutorialManager.Instance.CallSetNextCell("你可以通过上下左右滑动"+
				"                                        进行移动","点击敌人"+
				"                                             可以看出他的攻击位置",TutorialManager.GetCell(3,3));
			break;
		case 3:	
			highlightTile.enableHighlight=false;
			MySquare.dontHighlight=false;
			TutorialManager.Instance.CallSetNextCell("当所有敌人都被消除后"+
				"                                           你可以自由移动"," 点击白色闪光的地板"+
				"                                      继续移动到下一个战场",TutorialManager.GetCell(3,6));
			break;
		case 4:
			// Steps 4, 8 and 13 open scenes 2, 3 and 4: each calls Initialize before setting that
			// scene's first target.
			if(TutorialManager.Instance.Scene.Equals(2))
			{
				MySquare.dontHighlight=true;
				TutorialManager.Instance.Initialize();
				TutorialManager.Instance.CallSetNextCell("地上可能有"+
						"                                                可以收集的物品","向上滑动以向前移动"+
					"                                                 并收集物品",TutorialManager.GetCell(3,1));
			}
			break;
		case 5:
			MySquare.dontHighlight=false;
			TutorialManager.Instance.CallSetNextCell("一旦你出现在敌人的攻击范围内"+
				"                                          敌人就会攻击你"," 点击敌人可以看出"+
				"                                               敌人的攻击方式",TutorialManager.GetCell(0,1));
			break;
		case 6:	
			// Steps 6, 11 and 14 branch on hero state. Entered without the needed state, they mark
			// the target cell and point at the ability button. Entered with it, they mark the
			// movement or attack path and target the cell.
			if(CellGrid.Instance.Hero.State.Equals(MyHero.States.Jump))
			{
				MyHero.pulsateButton=false;
				CellGrid.Instance.Hero.MarkMovementPath();
				TutorialManager.Instance.CallSetNextCell("一旦跳跃功能被激活,"+
					"                                            跳跃按钮会显示×图案"," 点击白色地板"+
					"                                      进行跳跃移动",TutorialManager.GetCell(1,1));
			}else{
				TutorialManager.Instance.MarkNextMovableStep(TutorialManager.GetCell(1,1));
				TutorialManager.Instance.CallSetNextButton("物品可以用来激活"+
					"                                  特殊能力"," 启动冲刺功能的冲刺按钮",CellGrid.Instance.Hero.jump);
			}
			break;
		case 7:	
			TutorialManager.Instance.CallSetNextCell("点击前后左右的瓦片"+
				"                                         来攻击敌人"," 点击白色闪光地板"+
				"                                        跳到下一个战场",TutorialManager.GetCell(3,6));
			break;
		case 8:
			MySquare.dontHighlight=true;
			if(TutorialManager.Instance.Scene.Equals(3))
				{
				TutorialManager.Instance.Initialize();
				TutorialManager.Instance.CallSetNextCell("似乎上次敌人的攻击"+
					"                                          造成了一些伤害","向右滑动进行移动"+
					"                                        收集物品",TutorialManager.GetCell(4,0));
				}
			break;
		case 9:	
			// Step 9 points at the heal button only when the hero is in Move state; otherwise it
			// sets no target.
			if(CellGrid.Instance.Hero.State.Equals(MyHero.States.Move))
			{
				TutorialManager.Instance.CallSetNextButton("使用治疗功能"+
					"                                       可以恢复生命值","点击恢复生命值的"+
					"                                       按钮",CellGrid.Instance.Hero.heal);
			}
			break;
		case 10:	
			MyHero.pulsateButton=false;
			TutorialManager.Instance.CallSetNextCell("注意，使用治疗能力"+
				"                                          算一个回合","向上移动并收集射击次数",TutorialManager.GetCell(4,1));
			break;
		case 11:
			MySquare.dontHighlight=false;
			if(CellGrid.Instance.Hero.State.Equals(MyHero.States.RangeAttack))
			{
				MyHero.pulsateButton=false;
				InstructionManager.step11b=true;
				CellGrid.Instance.Cells.ForEach(c=>{c.UnMark();});
				CellGrid.Instance.Hero.MarkAttackRangePath();
				TutorialManager.Instance.CallSetNextCell("使用射击能力"+
					"                                               可以攻击多个敌人"," 点击后面那个敌人"+
					"                                          攻击两个敌人",TutorialManager.GetCell(2,3),true);
			}else{
				TutorialManager.Instance.MarkNextMovableStep(TutorialManager.GetCell(2,3));
				TutorialManager.Instance.StopPulse();
				CellGrid.Instance.Cells.ForEach(c=>{c.UnMark();});
				TutorialManager.Instance.CallSetNextButton("射击功能可以用来攻击附近或远处的敌人"," 点击射击按钮"+
					"                                           激活射击能力",CellGrid.Instance.Hero.range);
			}
			break;
		case 12:	
			// Resets the step11b flag that step 11 set when the ranged-attack target was shown.
			InstructionManager.step11b=false;
			TutorialManager.Instance.CallSetNextCell("射击方向的所有敌人"+
					"                                                    都会受到攻击"," 点击白色闪光地板"+
					"                                              移动到下一片土地",TutorialManager.GetCell(3,6));
			break;
		case 13:	
			MySquare.dontHighlight=true;
			if(TutorialManager.Instance.Scene.Equals(4))
			{
				TutorialManager.Instance.Initialize();
				TutorialManager.Instance.CallSetNextCell("每个战场都有"+
					"                                 一个炸药桶","向上滑动前行"+
					"                                                  并收集物品",TutorialManager.GetCell(3,1));
			}
			break;
		case 14:
			MySquare.dontHighlight=false;
			if(CellGrid.Instance.Hero.State.Equals(MyHero.States.RangeAttack))
			{
				MyHero.pulsateButton=false;
				CellGrid.Instance.Cells.ForEach(c=>{c.UnMark();});
				CellGrid.Instance.Hero.MarkAttackRangePath();
				TutorialManager.Instance.CallSetNextCell("引爆炸药桶会攻击周围的所有敌人"," 点击炸药桶"+
					"                                           引爆它",TutorialManager.GetCell(3,3),true);
			}else{
				TutorialManager.Instance.MarkNextMovableStep(TutorialManager.GetCell(3,3));
				TutorialManager.Instance.StopPulse();
				CellGrid.Instance.Cells.ForEach(c=>{c.UnMark();});
				TutorialManager.Instance.CallSetNextButton("炸药桶只能通过"+
					"                                               射击来引爆"," 点击射击按钮"+
					"                                            进行射击",CellGrid.Instance.Hero.range);
			}
			break;
		case 15:
			MySquare.dontHighlight=true;
			TutorialManager.Instance.CallSetNextCell("注意到黑色的敌人在被袭击后"+
				"                                                惊呆了","向前滑动前进",TutorialManager.GetCell(3,2));
			break;
		case 16:
			TutorialManager.Instance.CallSetNextCell("惊呆的敌人将"+
				"                                    呆滞到下一回合","向前滑动前进攻击"+
				"                                              返回的敌人",TutorialManager.GetCell(3,3));
			break;
		case 17:
			MySquare.dontHighlight=false;
			// Only the final step turns on the move arrow, together with restoring highlighting.
			MoveArrow.showArrow=true;
			TutorialManager.Instance.CallSetNextCell("点击菜单按钮可以"+
				"                                           选择退出教程","或者点击白色闪光地板直接开始游戏",TutorialManager.GetCell(3,6));
			break;
		}

		
    }
	public override void OnStateExit() 
	{
		// Unmarks every cell so that paths, ranges or targets marked during this state do not
		// carry into the next state.
		CellGrid.Instance.Cells.ForEach(c=>{c.UnMark();});
    }
}
