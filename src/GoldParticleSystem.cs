/*
 * Spawns short-lived gold sparks that fly from an origin toward a clicked point, through one
 * lazily created component. Spawn builds that component on first use, and SpawnParticle then takes
 * an inactive entry from the pool or creates a new one. Update moves, fades and shrinks each
 * active entry, and deactivates it when its lifetime ends so it can be reused; the pool list never
 * shrinks. The dot sprite and the additive material are static and built once.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldParticleSystem : MonoBehaviour
{
    /// <summary>
    /// Set on the first Spawn and cleared in OnDestroy, so a Spawn after the component is destroyed
    /// builds a fresh component with an empty pool.
    /// </summary>
    private static GoldParticleSystem _instance;
    private List<GoldParticle> particles = new List<GoldParticle>();
    private static Material _additiveMat;
    private static Sprite _cachedCircleSprite;
    
    private static readonly Color[] goldColors = new Color[]
    {
        new Color(1f, 1f, 0.3f),    // Bright yellow
        new Color(1f, 0.9f, 0f),    // Golden yellow
        new Color(1f, 0.75f, 0f),   // Golden orange
        new Color(1f, 1f, 0.8f),    // Pale yellow
        new Color(1f, 0.85f, 0.1f), // Deep gold
        new Color(1f, 1f, 1f)       // White glow
    };
    
    private static GoldParticleSystem GetOrCreate()
    {
        if (_instance != null) return _instance;
        GameObject obj = new GameObject("GoldParticleSystem");
        obj.transform.SetParent(GameManager.instance.effects.transform);
        _instance = obj.AddComponent<GoldParticleSystem>();
        return _instance;
    }
    
    private static Material GetAdditiveMaterial()
    {
        if (_additiveMat != null) return _additiveMat;
        
        _additiveMat = new Material(Shader.Find("Sprites/Default"));
        // SrcAlpha and One blending adds each sprite's colour to what lies behind it, so
        // overlapping sparks brighten; one material serves every pooled renderer.
        _additiveMat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
        _additiveMat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.One);
        _additiveMat.SetInt("_ZWrite", 0);
        return _additiveMat;
    }

    public static void Spawn(Vector2 origin, Vector2 clickPosition)
    {
        var system = GetOrCreate();
        system.SpawnParticles(origin, clickPosition);
    }
    
    private void SpawnParticles(Vector2 origin, Vector2 clickPosition)
    {
        // If the click equals the origin, normalized returns a zero vector, every velocity comes
        // out zero, and the particles stay where they spawn.
        Vector2 direction = (clickPosition - origin).normalized;
        
        // Spawn main stream particles (brighter, directional)
        int mainParticles = Random.Range(20, 30);
        // The integer overload of Random.Range excludes its upper bound, so 20 to 29 main
        // particles plus 12 glow particles give 32 to 41 per call.
        for (int i = 0; i < mainParticles; i++)
        {
            SpawnParticle(origin, direction, false);
        }
        
        // Spawn glow particles (larger, softer)
        for (int i = 0; i < 12; i++)
        {
            SpawnParticle(origin, direction, true);
        }
    }
    
    private void SpawnParticle(Vector2 origin, Vector2 direction, bool isGlow)
    {
        GoldParticle particle = GetPooledParticle();
        
        // Set sprite
        particle.sr.sprite = GetCircleSprite();
        particle.sr.sortingOrder = isGlow ? 1999 : 2000;
        
        // Color
        Color c = goldColors[Random.Range(0, goldColors.Length)];
        c.a = isGlow ? 0.7f : 1f;
        particle.sr.color = c;
        
        // Tight directional spread
        Vector2 perp = new Vector2(-direction.y, direction.x);
        // perp is direction turned 90 degrees; a sideways part of at most 0.06 against a forward
        // part of at least 0.95 tilts each path by at most about 3.6 degrees.
        float spread = Random.Range(-0.06f, 0.06f);
        float forwardBias = Random.Range(0.95f, 1f);
        Vector2 velDir = (direction * forwardBias + perp * spread).normalized;
        
        // Velocity
        float speed = Random.Range(1.5f, 3f);
        particle.velocity = velDir * speed;
        
        // Size
        particle.size = isGlow ? Random.Range(0.7f, 1.2f) : Random.Range(0.35f, 0.6f);
        
        // Position
        particle.obj.transform.position = origin + new Vector2(
            Random.Range(-0.08f, 0.08f), 
            Random.Range(-0.05f, 0.08f)
        );
        particle.obj.transform.localScale = Vector3.one * particle.size;
        
        // Lifetime
        particle.lifetime = Random.Range(1.5f, 2.5f);
        particle.maxLifetime = particle.lifetime;
        particle.isGlow = isGlow;
        particle.active = true;
        particle.obj.SetActive(true);
    }

    private GoldParticle GetPooledParticle()
    {
        // A linear scan returns the first inactive entry; a new object is created only when every
        // existing entry is active.
        foreach (var p in particles)
        {
            if (!p.active) return p;
        }
        
        GameObject obj = new GameObject("P");
        obj.transform.SetParent(GameManager.instance.effects.transform);
        SpriteRenderer sr = obj.AddComponent<SpriteRenderer>();
        sr.material = GetAdditiveMaterial();
        
        GoldParticle newParticle = new GoldParticle { obj = obj, sr = sr };
        particles.Add(newParticle);
        return newParticle;
    }

    private void Update()
    {
        for (int i = 0; i < particles.Count; i++)
        {
            GoldParticle p = particles[i];
            if (!p.active) continue;
            
            // Move
            p.obj.transform.position += (Vector3)(p.velocity * Time.deltaTime);
            // Damping of 0.999 per frame is slight: after 60 frames, speed is still about 94
            // percent of its start value.
            p.velocity *= 0.999f;
            
            // Sparkle fade
            float lifeProgress = p.lifetime / p.maxLifetime;
            // lifeProgress runs from 1 at spawn to 0 at expiry, and alpha is 0.9 times it, so at
            // half life every particle, glow or not, has alpha 0.45.
            Color c = p.sr.color;
            c.a = Mathf.Clamp01(lifeProgress * 0.9f);
            p.sr.color = c;
            
            // Scale
            float scale = p.size * Mathf.Sqrt(lifeProgress);
            // The square root keeps particles large for longer: with a quarter of life left, the
            // scale is still half of size.
            p.obj.transform.localScale = Vector3.one * scale;
            
            p.lifetime -= Time.deltaTime;
            if (p.lifetime <= 0)
            {
                p.active = false;
                p.obj.SetActive(false);
            }
        }
    }
    
    void OnDestroy() { _instance = null; }
    
    private Sprite GetCircleSprite()
    {
        // The texture is 16 by 16, and alpha is one minus distance over the radius 8, squared, so
        // pixel (4,8) gets 0.25 and the rim gets 0; at 32 pixels per unit the sprite is 0.5 units
        // wide before scaling.
        if (_cachedCircleSprite != null) return _cachedCircleSprite;
        
        int res = 16;
        Texture2D tex = new Texture2D(res, res);
        tex.filterMode = FilterMode.Bilinear;
        float c = res / 2f;
        for (int y = 0; y < res; y++)
        for (int x = 0; x < res; x++)
        {
            float dist = Vector2.Distance(new Vector2(x, y), new Vector2(c, c));
            float alpha = Mathf.Clamp01(1f - (dist / c));
            alpha *= alpha;
            tex.SetPixel(x, y, new Color(1, 1, 1, alpha));
        }
        tex.Apply();
        
        _cachedCircleSprite = Sprite.Create(tex, new Rect(0, 0, res, res), new Vector2(0.5f, 0.5f), 32f);
        return _cachedCircleSprite;
    }
    
    private class GoldParticle
    {
        public GameObject obj;
        public SpriteRenderer sr;
        public Vector2 velocity;
        public float lifetime;
        public float maxLifetime;
        public float size;
        public bool isGlow;
        public bool active;
    }
}
