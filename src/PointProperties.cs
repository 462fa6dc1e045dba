/*
 * Awake copies the transform of each entry in dirs into a parallel array, so transforms[i] always
 * matches dirs[i].
 */
using UnityEngine;

public class PointProperties : MonoBehaviour
{
    public int PointIndex;
    public DirectionProperties[] dirs;

    [HideInInspector]
    public Transform[] transforms;

    public bool canDoLoop;

    private void Awake()
    {
        transforms = new Transform[dirs.Length];

        for (int i = 0; i < dirs.Length; i++)
        {
            transforms[i] = dirs[i].transform;
        }
    }
}
