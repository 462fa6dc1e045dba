/*
 * Free-flying camera with mouse look and a handheld-style wobble. Update reads the speed keys,
 * mouse and movement axes, writes the rotation and advances targetPosition. LateUpdate then resets
 * the transform to targetPosition and layers Perlin-noise sway and occasional random jolts on top.
 * Since the base position is restored before each frame's sway, the wobble never builds up in
 * targetPosition. Update also overwrites the roll added in LateUpdate with a fresh pitch and yaw
 * rotation on the next frame.
 */
using UnityEngine;

public class OrganicVHSFlyCamera : MonoBehaviour
{
    [Header("Movement")]
    public float slowSpeed = 2f;
    public float normalSpeed = 6f;
    public float fastSpeed = 12f;
    public float fastMultiplier = 2.5f;

    [Header("Rotation")]
    public float mouseSensitivity = 2.2f;

    [Header("Organic VHS Shake")]
    public float swayAmount = 0.15f;          // position drift amount
    public float swaySpeed = 0.5f;            // position drift speed
    public float rotationSway = 1.2f;         // slight tilt
    public float randomKickChance = 0.02f;    // occasional tiny camera jolt
    public float randomKickAmount = 0.8f;

    private Vector3 targetPosition;
    private float yaw;
    private float pitch;
    /// <summary>
    /// Chosen by keys 1 to 3 and multiplied by fastMultiplier while Left Shift is held; with the
    /// defaults, fast speed plus Shift gives 12 × 2.5 = 30 units per second.
    /// </summary>
    private float currentSpeed;

    private float noiseX;
    private float noiseY;
    private float noiseZRot;

    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        targetPosition = transform.position;

        // Euler x above 180 (looking up) is read as a negative pitch, the range the clamp keeps.
        yaw = transform.eulerAngles.y;
        pitch = Mathf.DeltaAngle(0, transform.eulerAngles.x);

        currentSpeed = normalSpeed;

        // Random starting points along the noise, so each instance sways differently.
        noiseX = Random.Range(0f, 100f);
        noiseY = Random.Range(0f, 100f);
        noiseZRot = Random.Range(0f, 100f);
    }

    void Update()
    {
        // Speed control
        if (Input.GetKeyDown(KeyCode.Alpha1))
            currentSpeed = slowSpeed;

        if (Input.GetKeyDown(KeyCode.Alpha2))
            currentSpeed = normalSpeed;

        if (Input.GetKeyDown(KeyCode.Alpha3))
            currentSpeed = fastSpeed;

        // Rotation
        float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity;

        yaw += mouseX;
        pitch -= mouseY;
        pitch = Mathf.Clamp(pitch, -85f, 85f);

        transform.rotation = Quaternion.Euler(pitch, yaw, 0f);

        // Movement input
        Vector3 movement =
            transform.forward * Input.GetAxis("Vertical") +
            transform.right * Input.GetAxis("Horizontal");

        // Vertical movement
        if (Input.GetKey(KeyCode.E))
            movement += transform.up;

        if (Input.GetKey(KeyCode.Q))
            movement -= transform.up;

        float finalSpeed = Input.GetKey(KeyCode.LeftShift)
            ? currentSpeed * fastMultiplier
            : currentSpeed;

        targetPosition += movement * finalSpeed * Time.deltaTime;
    }

    void LateUpdate()
    {
        // Base stabilized position
        transform.position = targetPosition;

        // Organic noise offsets
        noiseX += Time.deltaTime * swaySpeed;
        noiseY += Time.deltaTime * swaySpeed * 0.9f;
        noiseZRot += Time.deltaTime * swaySpeed * 1.1f;

        // PerlinNoise gives roughly 0 to 1, so subtracting 0.5 centres it; with the defaults swayX
        // spans about ±0.15, swayY about ±0.075 and the roll about ±1.2 degrees.
        float swayX = (Mathf.PerlinNoise(noiseX, 0f) - 0.5f) * swayAmount * 2f;
        float swayY = (Mathf.PerlinNoise(0f, noiseY) - 0.5f) * swayAmount;
        float swayRot = (Mathf.PerlinNoise(noiseZRot, 0f) - 0.5f) * rotationSway * 2f;

        // Apply subtle drifting
        transform.position += transform.right * swayX;
        transform.position += transform.up * swayY;

        transform.rotation *= Quaternion.Euler(0f, 0f, swayRot);

        // Occasional random VHS jolt
        if (Random.value < randomKickChance * Time.deltaTime * 60f)
        {
            float kickX = (Random.value - 0.5f) * randomKickAmount;
            float kickY = (Random.value - 0.5f) * randomKickAmount;
            float kickRot = (Random.value - 0.5f) * randomKickAmount * 2f;

            transform.position += transform.right * kickX;
            transform.position += transform.up * kickY;

            transform.rotation *= Quaternion.Euler(0f, 0f, kickRot);
        }
    }
}
