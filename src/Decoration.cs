/*
 * Holds a spawn amount for a decoration object, limited to 1 through 3 in the Inspector.
 */
using UnityEngine;

public class Decoration : MonoBehaviour
{
    [Range(1, 3)]
    public int SpawnAmount;
}
