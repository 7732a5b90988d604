using UnityEngine;

/// <summary>
/// One short-lived spark: it drifts by its velocity, slows, fades and shrinks, then removes itself.
/// </summary>
public class BurstParticle : MonoBehaviour
{
    public Vector2 velocity;
    public float lifetime;
    public float initialSize;

    private float age;

    private void Update()
    {
        age += Time.deltaTime;
        if (age >= lifetime)
        {
            Destroy(gameObject);
            return;
        }

        transform.position += (Vector3)(velocity * Time.deltaTime);
        // Per-frame damping, like the pooled systems.
        velocity *= 0.9f;

        // t goes from 1 to 0 over the lifetime; alpha and size follow it.
        float t = 1f - age / lifetime;
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        Color col = sr.color;
        col.a = t;
        sr.color = col;
        transform.localScale = Vector3.one * (initialSize * t);
    }
}
