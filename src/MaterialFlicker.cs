/*
 * Pulses a renderer's emission by scaling the material's starting emission color with an intensity
 * that eases toward random targets between minIntensity and maxIntensity. It picks a new target
 * once the value is within 0.01.
 */
using UnityEngine;

public class MaterialFlicker : MonoBehaviour
{
    public Renderer targetRenderer;

    public float minIntensity = 0.5f;
    public float maxIntensity = 2f;
    public float changeSpeed = 3f;

    private Material material;
    private Color baseEmissionColor;

    private float currentIntensity;
    private float targetIntensity;

    private void Start()
    {
        // Renderer.material returns an instance owned by this renderer, so the emission changes
        // stay off other objects that share the asset.
        material = targetRenderer.material;

        material.EnableKeyword("_EMISSION");

        baseEmissionColor = material.GetColor("_EmissionColor");

        currentIntensity = Random.Range(minIntensity, maxIntensity);
        targetIntensity = currentIntensity;
    }

    private void Update()
    {
        currentIntensity = Mathf.Lerp(currentIntensity, targetIntensity, Time.deltaTime * changeSpeed);

        material.SetColor("_EmissionColor", baseEmissionColor * currentIntensity);

        if (Mathf.Abs(currentIntensity - targetIntensity) < 0.01f)
        {
            targetIntensity = Random.Range(minIntensity, maxIntensity);
        }
    }
}
