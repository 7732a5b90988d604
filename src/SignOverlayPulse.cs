/*
 * Pulses the object's scale around its starting size on a sine wave.
 */
using UnityEngine;

public class SignOverlayPulse : MonoBehaviour
{
    [SerializeField] private float speed = 2f;
    [SerializeField] private float amount = 0.05f; // 5% zoom

    private Vector3 baseScale;

    void Start()
    {
        baseScale = transform.localScale;
    }

    void Update()
    {
        // With the default values, the scale swings between 0.95 and 1.05 of the base, completing
        // one cycle every π seconds.
        float scaleFactor = 1f + Mathf.Sin(Time.time * speed) * amount;
        transform.localScale = baseScale * scaleFactor;
    }
}
