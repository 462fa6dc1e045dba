/*
 * Jitters the object's local rotation around its starting rotation. Random Euler offsets, each
 * axis within plus or minus maxOffset, are eased toward, and a new target is chosen once the
 * current offset is within 0.01 of the old one.
 */
using UnityEngine;

public class RotationFlicker : MonoBehaviour
{
    public Vector3 maxOffset = new Vector3(2f, 2f, 2f);
    public float changeSpeed = 3f;

    private Quaternion startRotation;
    private Vector3 currentOffset;
    private Vector3 targetOffset;

    private void Start()
    {
        startRotation = transform.localRotation;

        currentOffset = Vector3.zero;
        targetOffset = GetRandomOffset();
    }

    private void Update()
    {
        currentOffset = Vector3.Lerp(currentOffset, targetOffset, Time.deltaTime * changeSpeed);

        // Applied on top of the rotation stored in Start, so offsets never compound; with the
        // default maxOffset each axis stays within 2 degrees of it.
        transform.localRotation = startRotation * Quaternion.Euler(currentOffset);

        if (Vector3.Distance(currentOffset, targetOffset) < 0.01f)
        {
            targetOffset = GetRandomOffset();
        }
    }

    private Vector3 GetRandomOffset()
    {
        return new Vector3(
            Random.Range(-maxOffset.x, maxOffset.x),
            Random.Range(-maxOffset.y, maxOffset.y),
            Random.Range(-maxOffset.z, maxOffset.z)
        );
    }
}
