using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

#if UNITY_ANALYTICS
using UnityEngine.Analytics;
#endif

#if UNITY_ADS
using UnityEngine.Advertisements;
#endif

public class HeroAnimator : UnitAnimator
{	
	[HideInInspector] public static bool HeroSmoke = false;
	public Vector3 ForceOffset = new Vector3(0,-1.5f, -0.1f);
	public Rigidbody ModelRigid;
	public GameObject shadow;
	public static bool Revive = false;
	public override IEnumerator Shake(int times, Vector2 height, float speed, Vector2 start)
	{
		if (HeroSmoke) {
			Instantiate(GunSmoke, GunPos.position, GunPos.rotation);
			shoot = true;
			HeroSmoke = false;
			StartCoroutine(MuzzleFlash());
		}
		if (!CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Tutorial)) DeactivateAbilityButtons();
		Unit.isMoving = true;	
		float count = 0;
		while (count <= times/speed) 
		{
			transform.position = new Vector3 (Mathf.Sin (count*Mathf.PI*speed)*height.x + start.x, Mathf.Sin (count*Mathf.PI*speed)*height.y + start.y);
			count += Time.deltaTime;
			yield return null;
		}
		if (Unit.isAttacking) Unit.isAttacking = false;
		transform.position = start;
		Unit.isMoving = false;
		if (!CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Tutorial)) ActivateAbilityButtons();
	}
	public override bool FastForwardAnimations()
	{
		if (GetComponent<MyHero>().isMoving)
			GetComponent<MyHero>().CallAutoAttack();
		return base.FastForwardAnimations ();
	}
	public void DeactivateAbilityButtons()
	{
		GetComponent<MyHero>()._abilities.ForEach(a => a.Button.interactable = false);
	}
	public void ActivateAbilityButtons()
	{
		GetComponent<MyHero>()._abilities.ForEach(a => a.Button.interactable = true);
	}
	IEnumerator MuzzleFlash()
	{
		muzzle.SetActive(true);
		float rate = 10.0F;
		yield return new WaitForSeconds(1/rate);
		muzzle.SetActive(false);
	}
	void Update()
	{
		if (Revive)
		{
			ModelRigid.isKinematic = true;
			shadow.SetActive(true);
			Revive = false;
		}
	}
	public void CallDeathAnimation(Cell currentCell, Cell killedFrom)
	{
		EnableCollider.enableCol = true;
		EnemyCollider.enableCol = true;
		if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Main))
		{
			PlayerPrefs.SetInt("Rolling", 1);
		}
		ModelRigid.isKinematic = false;
		Vector3 direction = Vector3.Normalize(currentCell.OffsetCoord - killedFrom.OffsetCoord);
		ModelRigid.AddForceAtPosition(direction, transform.position + ForceOffset, ForceMode.Impulse);
		shadow.SetActive(false);
		StartCoroutine(AudioManager.PlaySound(GetComponent<MyHero>().Audio, AudioManager.Instance.HeroDeath, 0));
		StartCoroutine(DeathAnimation(currentCell, killedFrom));
	}
	IEnumerator DeathAnimation(Cell currentCell, Cell killedFrom)
	{
		yield return new WaitForSeconds(1.0f);
		CellGrid.Instance.EndGame();
	}
	public void CallDeathAnimation2(Cell currentCell, Cell killedFrom)
	{
		EnableCollider.enableCol = true;
		EnemyCollider.enableCol = true;
		if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Main))
		{
			PlayerPrefs.SetInt("Rolling", 1);
		}
		ModelRigid.isKinematic = false;
		Vector3 direction = Vector3.Normalize(currentCell.OffsetCoord - killedFrom.OffsetCoord);
		ModelRigid.AddForceAtPosition(direction, transform.position + ForceOffset, ForceMode.Impulse);
		shadow.SetActive(false);
		StartCoroutine(AudioManager.PlaySound(GetComponent<MyHero>().Audio, AudioManager.Instance.HeroDeath, 0));
		StartCoroutine(DeathAnimation2(currentCell, killedFrom));
	}
	IEnumerator DeathAnimation2(Cell currentCell, Cell killedFrom)
	{
		yield return new WaitForSeconds(1.0f);
		CellGrid.Instance.EndGame2();
	}
}
