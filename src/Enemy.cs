/*
 * Shielded enemy of one of four colours that attacks only the hero. Initialize looks up its Base,
 * Model and Shield children and picks the look from its hit points: 2 shows the shield, and any
 * other value destroys it. Both Defend overloads run the base defence first. A hit that leaves 1
 * point breaks the shield with a wiggle, a jump and a sound, waits for the animator to settle,
 * then sets Stunned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy: Unit {
	public enum Types {
		Blue, Yellow, Orange, Red
	}
	/// <summary>
	/// Its integer value indexes the sound array in Attack, so the enum order must match that
	/// array.
	/// </summary>
	public Types Type;
	private EnemyAnimator E_Animator;
	protected Transform Shield;
	public Transform Model { get; set; }
	public Transform Base { get; set; }
	public int Index;
	[Header("Stun Attributes")]
	public bool Stunned;
	public int StunDuration;

	public override void Initialize() {
		base.Initialize();
		E_Animator = GetComponent<EnemyAnimator>();
		// Needs a Base/Model/Shield child chain; a missing link leaves null and a later call on it
		// throws.
		Shield = transform.Find("Base").Find("Model").Find("Shield");
		Base = transform.Find("Base");
		Model = Base.Find("Model");
		if (HitPoints.Equals(2)) {
			SetModelState("Black");
		}
		else {
			Destroy(Shield.gameObject);
			if (Stunned) {
				SetModelState("Stunned");
			}
			else {
				SetModelState("Normal");
			}
		}
	}
	/// <summary>
	/// Strikes at the hero: the attack animation, in which the shooting soldiers fire, and the
	/// attack sound of the enemy's colour.
	/// </summary>
	public void Attack() {
		Animator.CallAttackAnimation(CellGrid.Instance.Hero.transform, false);
		// Example: Orange is 2, so OrangeAttack plays.
		AudioClip[] sounds = { AudioManager.Instance.BlueAttack, AudioManager.Instance.YellowAttack, AudioManager.Instance.OrangeAttack, AudioManager.Instance.RedAttack };
		StartCoroutine(AudioManager.PlaySound(Audio, sounds[(int)Type]));
	}
	/// <summary>
	/// Hops onto destination; without one the enemy stays where it is.
	/// </summary>
	public IEnumerator MovePathTowards(Cell destination) {
		if (destination != null) {
			yield return StartCoroutine(Move(destination, UnityEngine.Random.Range(Animator.SmallJumpHeightMin, Animator.SmallJumpHeightMax)));
		}
	}
	public override void CallDealDamage(Unit other) {
		// The argument is ignored; damage always goes to the hero.
		base.CallDealDamage(CellGrid.Instance.Hero);
	}
	public override IEnumerator Defend(Unit other, int damage) {
		yield return StartCoroutine(base.Defend(other, damage));
		// Only a hit that leaves exactly 1 point stuns; a hit down to 0 skips all of this.
		if (HitPoints.Equals(1)) {
			SetModelState("Stunned");
			float wiggle = UnityEngine.Random.Range(E_Animator.MinWiggle, E_Animator.MaxWiggle);
			
			E_Animator.CallWiggle(2, new Vector2(wiggle, wiggle), E_Animator.WiggleSpeed, Vector2.zero);
			E_Animator.CallJump(transform, 1, UnityEngine.Random.Range(E_Animator.AbilityJumpShakeHeightMin, E_Animator.AbilityJumpShakeHeightMax), E_Animator.StunShakeSpeed);
			// Needs a scene object named DestroyedShields with a KillStacks component; the shield
			// is handed to it.
			GameObject.Find("DestroyedShields").GetComponent<KillStacks>().CallMoveStack(Shield);
			StartCoroutine(AudioManager.PlaySound(Audio, AudioManager.Instance.BreakShield, 0f));
			yield return new WaitUntil(E_Animator.NotMoving);
			// Set only after the animator stops moving, so code that reads Stunned sees it once
			// the stun motion ends.
			Stunned = true;
		}
	}
	public override IEnumerator Defend(Cell other, int damage) {
		yield return StartCoroutine(base.Defend(other, damage));
		if (HitPoints.Equals(1)) {
			SetModelState("Stunned");
			float wiggle = UnityEngine.Random.Range(E_Animator.MinWiggle, E_Animator.MaxWiggle);
			
			E_Animator.CallWiggle(2, new Vector2(wiggle, wiggle), E_Animator.WiggleSpeed, Vector2.zero);
			E_Animator.CallJump(transform, 1, UnityEngine.Random.Range(E_Animator.AbilityJumpShakeHeightMin, E_Animator.AbilityJumpShakeHeightMax), E_Animator.StunShakeSpeed);
			GameObject.Find("DestroyedShields").GetComponent<KillStacks>().CallMoveStack(Shield);
			StartCoroutine(AudioManager.PlaySound(Audio, AudioManager.Instance.BreakShield, 0f));
			yield return new WaitUntil(E_Animator.NotMoving);
			Stunned = true;
		}
	}
}
