/*
 * Draws short flame bursts from pooled sprite GameObjects, managed by one lazily created
 * component. The static SpawnIdle and SpawnTrail go through GetOrCreate and spawn 5–8 particles
 * each, with different speed and size ranges. Each particle reuses the first inactive pool entry
 * or a new object with an additive material. Update moves, slows, fades and shrinks each active
 * particle, then deactivates it when its lifetime runs out. The material and the circle sprite are
 * built once and kept in static fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlameParticleSystem : MonoBehaviour
{
    /// <summary>
    /// Cleared in OnDestroy, so the next spawn call builds a fresh instance.
    /// </summary>
    private static FlameParticleSystem _instance;
    /// <summary>
    /// The pool only grows; inactive entries are reused rather than removed.
    /// </summary>
    private List<Particle> particles = new List<Particle>();
    private static Material _additiveMat;

    private class Particle
    {
        public GameObject obj;
        public SpriteRenderer sr;
        public Vector2 velocity;
        public float lifetime;
        /// <summary>
        /// The starting lifetime, used as the denominator of the fade ratio t in Update.
        /// </summary>
        public float maxLifetime;
        public float size;
        public bool active;
    }

    /// <summary>
    /// One entry is picked uniformly per particle: red through yellow, plus white.
    /// </summary>
    private static readonly Color[] flameColors = new Color[]
    {
        new Color(1f, 0.1f, 0f),
        new Color(1f, 0.3f, 0f),
        new Color(1f, 0.5f, 0f),
        new Color(1f, 0.7f, 0f),
        new Color(1f, 0.9f, 0.1f),
        new Color(1f, 1f, 1f)
    };

    private static FlameParticleSystem GetOrCreate()
    {
        if (_instance != null) return _instance;
        GameObject go = new GameObject("FlameParticleSystem");
        // GameManager.instance.effects must exist on the first call.
        go.transform.SetParent(GameManager.instance.effects.transform);
        _instance = go.AddComponent<FlameParticleSystem>();
        return _instance;
    }

    private static Material GetAdditiveMaterial()
    {
        if (_additiveMat != null) return _additiveMat;
        _additiveMat = new Material(Shader.Find("Sprites/Default"));
        // Source factor SrcAlpha with destination factor One adds the colour onto what is beneath,
        // and depth writes are turned off.
        _additiveMat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
        _additiveMat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.One);
        _additiveMat.SetInt("_ZWrite", 0);
        return _additiveMat;
    }

    public static void SpawnIdle(Vector2 position)
    {
        var ps = GetOrCreate();
        // The idle burst moves at 0.4–0.8 units per second with sizes 0.3–0.55; the trail burst is
        // faster and larger.
        ps.SpawnParticles(position, 5, 8, 0.4f, 0.8f, 0.3f, 0.55f);
    }

    public static void SpawnTrail(Vector2 position)
    {
        var ps = GetOrCreate();
        ps.SpawnParticles(position, 5, 8, 0.5f, 1.2f, 0.35f, 0.65f);
    }

    private void SpawnParticles(Vector2 position, int minCount, int maxCount, float minSpeed, float maxSpeed, float minSize, float maxSize)
    {
        // The integer Random.Range excludes its maximum, so the +1 gives 5 to 8 particles
        // inclusive.
        int count = Random.Range(minCount, maxCount + 1);
        for (int i = 0; i < count; i++)
        {
            SpawnParticle(position, minSpeed, maxSpeed, minSize, maxSize);
        }
    }

    private void SpawnParticle(Vector2 position, float minSpeed, float maxSpeed, float minSize, float maxSize)
    {
        Particle p = GetPooledParticle();
        p.sr.sprite = GetCircleSprite();
        p.sr.sortingOrder = 2001;

        Color baseColor = flameColors[Random.Range(0, flameColors.Length)];
        // Alpha starts between 0.85 and 1; Update can only lower it.
        baseColor.a = Random.Range(0.85f, 1f);
        p.sr.color = baseColor;

        float drift = Random.Range(-0.7f, 0.7f);
        float speed = Random.Range(minSpeed, maxSpeed);
        // x is a sideways drift of up to ±0.7, and y is the rising speed.
        p.velocity = new Vector2(drift, speed);
        p.size = Random.Range(minSize, maxSize);
        // The spawn point is jittered by ±0.2 sideways and 0 to 0.15 upward.
        p.obj.transform.position = position + new Vector2(Random.Range(-0.2f, 0.2f), Random.Range(0f, 0.15f));
        p.obj.transform.localScale = Vector3.one * p.size;
        p.lifetime = Random.Range(0.6f, 1.2f);
        p.maxLifetime = p.lifetime;
        p.active = true;
        p.obj.SetActive(true);
    }

    /// <summary>
    /// A linear scan returns the first inactive entry; otherwise a new renderer object joins the
    /// pool.
    /// </summary>
    private Particle GetPooledParticle()
    {
        foreach (var p in particles)
        {
            if (!p.active) return p;
        }

        GameObject go = new GameObject("P");
        go.transform.SetParent(GameManager.instance.effects.transform);
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.material = GetAdditiveMaterial();
        Particle np = new Particle { obj = go, sr = sr };
        particles.Add(np);
        return np;
    }

    private void Update()
    {
        for (int i = 0; i < particles.Count; i++)
        {
            var p = particles[i];
            if (!p.active) continue;

            p.obj.transform.position += (Vector3)(p.velocity * Time.deltaTime);
            // Damping is applied once per frame, so the slowdown depends on frame rate, while the
            // 0.02 downward pull is scaled by deltaTime.
            p.velocity *= 0.97f;
            p.velocity.y -= 0.02f * Time.deltaTime;

            // t goes from 1 to 0 over the lifetime. Alpha keeps the value chosen at spawn until
            // t * 1.1 drops below it, and the scale shrinks with sqrt(t), so at t = 0.25 a particle
            // is half its size.
            float t = p.lifetime / p.maxLifetime;
            Color col = p.sr.color;
            col.a = Mathf.Min(col.a, Mathf.Clamp01(t * 1.1f));
            p.sr.color = col;
            p.obj.transform.localScale = Vector3.one * (p.size * Mathf.Sqrt(t));
            p.lifetime -= Time.deltaTime;
            // The particle stays in the list for reuse; SpawnParticle replaces its colour and
            // scale when it is reused.
            if (p.lifetime <= 0f)
            {
                p.active = false;
                p.obj.SetActive(false);
            }
        }
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    private static Sprite _cachedCircleSprite;

    private Sprite GetCircleSprite()
    {
        if (_cachedCircleSprite != null) return _cachedCircleSprite;

        // A 16-pixel texture at 32 pixels per unit is half a world unit wide, so a particle of
        // size 0.5 is 0.25 units across.
        int size = 16;
        Texture2D tex = new Texture2D(size, size);
        tex.filterMode = FilterMode.Bilinear;

        float center = size / 2f;
        for (int y = 0; y < size; y++)
        {
            for (int x = 0; x < size; x++)
            {
                float dist = Vector2.Distance(new Vector2(x, y), new Vector2(center, center));
                // Alpha is 1 at the centre and 0 at 8 pixels out; a pixel 4 away gets 0.5, squared
                // to 0.25.
                float alpha = Mathf.Clamp01(1f - dist / center);
                alpha = alpha * alpha; // quadratic falloff
                tex.SetPixel(x, y, new Color(1f, 1f, 1f, alpha));
            }
        }
        tex.Apply();
        _cachedCircleSprite = Sprite.Create(tex, new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f), 32f);
        return _cachedCircleSprite;
    }
}
