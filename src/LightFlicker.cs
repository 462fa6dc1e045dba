/*
 * Drifts a light's intensity toward random targets between minIntensity and maxIntensity, picking
 * a new target once the value comes within 0.01 of it.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour
{
    public Light targetLight;

    public float minIntensity = 0.5f;
    public float maxIntensity = 2f;
    public float changeSpeed = 3f;

    private float currentIntensity;
    private float targetIntensity;

    private void Start()
    {
        currentIntensity = Random.Range(minIntensity, maxIntensity);
        targetIntensity = currentIntensity;
        targetLight.intensity = currentIntensity;
    }

    private void Update()
    {
        // Each frame covers a fraction of the remaining gap, so the change slows as it nears the
        // target.
        currentIntensity = Mathf.Lerp(currentIntensity, targetIntensity, Time.deltaTime * changeSpeed);
        targetLight.intensity = currentIntensity;

        if (Mathf.Abs(currentIntensity - targetIntensity) < 0.01f)
        {
            targetIntensity = Random.Range(minIntensity, maxIntensity);
        }
    }
}
