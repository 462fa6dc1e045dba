/*
 * On each right mouse press, spawns a bullet at bulletSpawnPoint and sets its Rigidbody velocity
 * along that point's forward axis.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
    public Transform bulletSpawnPoint;
    public GameObject bulletPrefab;
    public float bulletSpeed = 10f;

    void Update()
    {
        if (Input.GetMouseButtonDown(1)) // pravé tlačítko myši
        {
            GameObject bullet = Instantiate(bulletPrefab, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
            Rigidbody rb = bullet.GetComponent<Rigidbody>();
            // The prefab needs a Rigidbody, and Target reacts only to objects tagged "Bullet".
            rb.linearVelocity = bulletSpawnPoint.forward * bulletSpeed;
        }
    }
}
