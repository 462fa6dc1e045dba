/*
 * Asset describing one spawnable duck: its prefab, a weight for ChooseDuckType, and a slot type
 * whose numeric value DuckSpawner takes as the width in grid cells.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DuckType", menuName = "Duck System/Duck Type")]
public class DuckType : ScriptableObject
{
    public GameObject prefab;
    public Duck.MovementType movementType;
    public int pathLength = 1;
    public float spawnProbability = 1.0f;

    public DuckTypes DuckSlotType = DuckTypes.TwoSlots;
}
