/*
 * Turns several enemies' MoveDirection objects toward their target cells at the same time, all
 * within one coroutine. Per-enemy data sits in parallel lists built in one pass, with exactly one
 * entry per enemy in each list so index i matches enemies[i]; targetCells therefore needs at least
 * as many entries as enemies. A null target counts as already finished. Each frame the unfinished
 * enemies are eased toward their goal angle, and once all are finished every enemy with a target
 * is snapped to its exact angle and Rotating is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAnimator : UnitAnimator {
    /// <summary>
    /// Inspector settings for the stun animation; the Range attributes only limit the Inspector
    /// sliders, not values set from code.
    /// </summary>
    [Header("Stun Animation")]
    public int StunShakeTimes;
    [Range(1, 10)] public float StunShakeSpeed;
    public Vector2 StunShakeHeight;
    public int StunJumpTimes;
    [Range(1, 10)] public float StunJumpSpeed;
    [Range(0, 25)] public float StunJumpHeight;

    public static IEnumerator RotateAllEnemies(List<Enemy> enemies, List<Cell> targetCells) {
        List<float> RotationToRadians = new List<float>();
        List<float> RotationToDegrees = new List<float>();
        List<float> TeleportationOfRotationToDegrees = new List<float>();
        List<bool> FirstForOneEnemy = new List<bool>();
        List<bool> SecondForOneEnemy = new List<bool>();
        List<bool> SideOfRotationForEnemy = new List<bool>();
        List<bool> IsEnemyReachedtheAngle = new List<bool>();
        for (int i = 0; i < enemies.Count; i++) {
            enemies[i].Animator.MoveDirection.Rotating = true;
            if (targetCells[i] != null) {
                // Atan2 of enemy minus target gives the direction from the target to the enemy in
                // -180..180 degrees, so after the +90 offset the goal lies in -90..270, while
                // eulerAngles.z is in 0..360.
                RotationToRadians.Add(Mathf.Atan2(enemies[i].Animator.MoveDirection.transform.position.y - targetCells[i].transform.position.y, enemies[i].Animator.MoveDirection.transform.position.x - targetCells[i].transform.position.x));
                RotationToDegrees.Add(Mathf.Rad2Deg * RotationToRadians[i] + 90);
                TeleportationOfRotationToDegrees.Add(enemies[i].Animator.MoveDirection.transform.eulerAngles.z);
                FirstForOneEnemy.Add(false);
                SecondForOneEnemy.Add(false);
                SideOfRotationForEnemy.Add(false);
                IsEnemyReachedtheAngle.Add(false);
                // Picks the short way round: when the gap exceeds 180, the lower angle is raised
                // by 360. For example, with current 350 and goal 10 the goal becomes 370,
                // SideOfRotation is true, and the turn is +20 instead of -340.
                if (TeleportationOfRotationToDegrees[i] > RotationToDegrees[i]) {
                    if (TeleportationOfRotationToDegrees[i] - RotationToDegrees[i] > 180) {
                        SideOfRotationForEnemy[i] = true;
                        RotationToDegrees[i] += 360;
                        SecondForOneEnemy[i] = true;
                    } else {
                        SideOfRotationForEnemy[i] = false;
                    }
                } else {
                    if (RotationToDegrees[i] - TeleportationOfRotationToDegrees[i] > 180) {
                        SideOfRotationForEnemy[i] = false;
                        TeleportationOfRotationToDegrees[i] += 360;
                        FirstForOneEnemy[i] = true;
                    } else {
                        SideOfRotationForEnemy[i] = true;
                    }
                }
                // EndAngle receives the goal without the 360 shift.
                if (SecondForOneEnemy[i]) {
                    enemies[i].Animator.MoveDirection.EndAngle = RotationToDegrees[i] - 360;
                }
                else {
                    enemies[i].Animator.MoveDirection.EndAngle = RotationToDegrees[i];
                }
            }
            else {
                RotationToRadians.Add(0);
                RotationToDegrees.Add(0);
                TeleportationOfRotationToDegrees.Add(0);
                FirstForOneEnemy.Add(false);
                SecondForOneEnemy.Add(false);
                SideOfRotationForEnemy.Add(false);
                IsEnemyReachedtheAngle.Add(true);
            }
        }
        float elapsed = 0;
        while (IsEnemyReachedtheAngle.Contains(false)) {
            for (int i = 0; i < enemies.Count; i++) {
                if (!IsEnemyReachedtheAngle[i]) {
                    // The lerp factor grows with elapsed time, so the turn speeds up and reaches
                    // the target once RotationSpeed × elapsed is at least 1.
                    TeleportationOfRotationToDegrees[i] = Mathf.Lerp(TeleportationOfRotationToDegrees[i], RotationToDegrees[i], enemies[i].Animator.MoveDirection.RotationSpeed * elapsed);
                    enemies[i].Animator.MoveDirection.transform.rotation = Quaternion.Euler(0, 0, TeleportationOfRotationToDegrees[i]);
                }
                // An enemy counts as finished once it is within 1 degree of the goal or past it in
                // its turning direction; SideOfRotation true means the angle rises.
                if (!(TeleportationOfRotationToDegrees[i] < RotationToDegrees[i] - 1 && SideOfRotationForEnemy[i])
                    && !(TeleportationOfRotationToDegrees[i] > RotationToDegrees[i] + 1 && !SideOfRotationForEnemy[i])) {
                    IsEnemyReachedtheAngle[i] = true;
                }
            }
            // elapsed is still 0 on the first pass, so the first frame leaves every angle
            // unchanged.
            elapsed += Time.deltaTime;
            yield return null;
        }
        // Snaps every enemy with a target to the exact final angle, undoing the 360 shift.
        for (int i = 0; i < enemies.Count; i++) {
            if (SecondForOneEnemy[i]) {
                enemies[i].Animator.MoveDirection.transform.rotation = Quaternion.Euler(0,0,RotationToDegrees[i] - 360);
            } else if (targetCells[i] != null) {
                enemies[i].Animator.MoveDirection.transform.rotation = Quaternion.Euler(0,0,RotationToDegrees[i]);
            }
            enemies[i].Animator.MoveDirection.Rotating = false;
        }
        yield return null;
    }
}
