/*
 * Removes its own GameObject life seconds after the object is created.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float life = 3f;

    void Awake()
    {
        Destroy(gameObject, life);
    }
}
