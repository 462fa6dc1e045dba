/*
 * Marks a spawn point with its left and right neighbours and a free flag.
 */
using UnityEngine;

public class DuckPoint : MonoBehaviour
{
    [Header("Neighbors")]
    public DuckPoint leftNeighbor;
    public DuckPoint rightNeighbor;

    [HideInInspector] public bool isFree = true;
}
