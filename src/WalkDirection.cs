using UnityEngine;
using System.Collections;

public class WalkDirection : MonoBehaviour {
	public float RotationSpeed;
	public float EndAngle {
		get;
		set;
	}
	public Unit Target;
	public bool Rotating;



	public void CallRotate(Cell targetCell) {
		StartCoroutine(Rotate(targetCell));
	}


	/// <summary>
	/// Turns this object about z until it faces targetCell; Rotating is true while the turn runs.
	/// The player-0 turn first waits until nothing on the grid moves.
	/// </summary>
	public IEnumerator Rotate(Cell targetCell) {
		if (CellGrid.Instance.CurrentPlayerNumber.Equals(0)) {
			yield return new WaitUntil(CellGrid.Instance.NothingMoving);

		}
		
		if (CellGrid.Instance.NotTransitioning())
			StartCoroutine(AudioManager.PlaySound(GetComponentInParent<Unit>().Audio, AudioManager.Instance.Rotate, 0f));
		Rotating = true;
		float elapsed = 0f;

		float zd = Mathf.Atan2 (transform.position.y - targetCell.transform.position.y, transform.position.x - targetCell.transform.position.x);
		// Atan2 of (self - target) points away from the target; adding 90 degrees gives the z
		// angle the sprite uses to face it.
		float zUsed = zd * Mathf.Rad2Deg + 90f;
		// Brought into 0 to 360, the range of eulerAngles.z, so the two angles differ by less than 360.
		if (zUsed < 0f) zUsed += 360f;
		

		float zCurrent = transform.eulerAngles.z;
		
		bool wrapAround = false;
		bool goCCW = false;
		// Shifts one angle by 360 so the turn takes the short way. Example: zCurrent = 350, zUsed = 10
		// gives 350 -> 370, not 350 -> 10 backwards.
		if (zCurrent > zUsed) {
			if (zCurrent - zUsed > 180f) {
				goCCW = true;
				zUsed += 360f;
				wrapAround = true;
			}
			else {
				goCCW = false;
			}
		}
		else {
			if (zUsed - zCurrent > 180f) {
				goCCW = false;
				zCurrent += 360f;
			}
			else {
				goCCW = true;
			}
		}
		if (wrapAround) {
			EndAngle = zUsed - 360f;
		}
		else {
			EndAngle = zUsed;
		}

		// Stops within 1 degree, because the Lerp only approaches zUsed and the snap below
		// finishes the turn.
		while (((zCurrent < zUsed - 1f && goCCW) || (zCurrent > zUsed + 1f && !goCCW))) {
			// The factor grows with elapsed time, so the turn speeds up, and it reaches zUsed once
			// RotationSpeed * elapsed >= 1.
			zCurrent = Mathf.Lerp(zCurrent, zUsed, RotationSpeed * elapsed);
			transform.rotation = Quaternion.Euler(0f, 0f, zCurrent);
			elapsed += Time.deltaTime;
			yield return null;
		}
		if (wrapAround) {
			transform.rotation = Quaternion.Euler(0f, 0f, zUsed - 360f);
		}
		else {
			transform.rotation = Quaternion.Euler(0f, 0f, zUsed);
		}
		Rotating = false;
		yield break;
	}


	public bool NotRotating() {
		return !Rotating;
	}
}
