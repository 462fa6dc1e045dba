/*
 * When an object tagged "Bullet" hits it, plays the "GotShot" animation. After animationLength
 * seconds it frees the duck's spawner spot and grid cells, then destroys the target object.
 */
using UnityEngine;
using System.Collections;

public class Target : MonoBehaviour
{
    public float animationLength = 1.5f;

    public Animator Animator;
    public GameObject target;
    public bool gotHit;

    [HideInInspector] public DuckSpawner spawner;
    [HideInInspector] public int spawnIndex;

    private IEnumerator DestroyAfterSeconds()
    {
        yield return new WaitForSeconds(animationLength);
        if (spawner != null)
        {
            spawner.FreeSpot(spawnIndex);
            // target must carry the Duck component; its id is used to clear the duck's cells in
            // the spawner grid.
            int duckId = target.GetComponent<Duck>().DuckId;
            spawner.FreeDuckSlot(duckId);
        }
        // Destroying target also runs Duck.OnDestroy, which frees its pathPoints.
        Destroy(target);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Bullet"))
        {
            gotHit = true;
            Animator.Play("GotShot");
            StartCoroutine(DestroyAfterSeconds());
        }
    }
}
