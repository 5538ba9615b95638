/*
 * Holds a per-obstacle spawn amount that the Inspector limits to 1–3.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

    [Range(1, 3)] public int SpawnAmount;
}
