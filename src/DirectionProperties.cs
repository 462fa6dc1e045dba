using UnityEngine;

[System.Serializable]
public class ForcedNode
{
    public int PointIndex;
    public float YawRotation;

    // umožní zamířit do jiného směru než je výchozí směr pro tento bod
    // směr kam koukáme
    // pokud Default (-1) - nezmění se
    public int OverrideDirection = -1;
}

/// <summary>
/// One viewing direction of a point: the points reachable from it and the arrival overrides.
/// </summary>
public class DirectionProperties : MonoBehaviour
{
    public PointProperties[] accessiblePoints;
    public ForcedNode[] overridenPoints;
}
