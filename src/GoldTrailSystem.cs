/*
 * Emits small bursts of cyan dots at a given point; the dots drift upward and fade, all run by one
 * lazily created component. Spawn creates that component on first use and adds 8 to 13 particles,
 * each a new GameObject recorded in a list. Update moves, damps, fades and shrinks every entry,
 * then destroys its object and removes the entry when its lifetime ends. The dot sprite and the
 * additive material are static and built once.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldTrailSystem : MonoBehaviour
{
    private static GoldTrailSystem _instance;
    private List<TrailParticle> particles = new List<TrailParticle>();
    private static Material _additiveMat;
    private static Sprite _cachedCircleSprite;
    
    private static readonly Color[] cyanColors = new Color[]
    {
        new Color(0f, 1f, 1f),
        new Color(0.2f, 1f, 1f),
        new Color(0f, 0.9f, 1f),
        new Color(0.4f, 1f, 1f),
        new Color(1f, 1f, 1f),
        new Color(0f, 1f, 0.8f)
    };
    
    private static GoldTrailSystem GetOrCreate()
    {
        if (_instance != null) return _instance;
        GameObject obj = new GameObject("GoldTrailSystem");
        obj.transform.SetParent(GameManager.instance.effects.transform);
        _instance = obj.AddComponent<GoldTrailSystem>();
        return _instance;
    }
    
    private static Material GetAdditiveMaterial()
    {
        if (_additiveMat != null) return _additiveMat;
        
        _additiveMat = new Material(Shader.Find("Sprites/Default"));
        _additiveMat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
        _additiveMat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.One);
        _additiveMat.SetInt("_ZWrite", 0);
        return _additiveMat;
    }

    public static void Spawn(Vector2 position)
    {
        var system = GetOrCreate();
        system.SpawnParticles(position);
    }
    
    private void SpawnParticles(Vector2 position)
    {
        int count = Random.Range(8, 14);
        for (int i = 0; i < count; i++)
        {
            SpawnParticle(position);
        }
    }
    
    private void SpawnParticle(Vector2 position)
    {
        GameObject obj = new GameObject("P");
        obj.transform.SetParent(GameManager.instance.effects.transform);
        
        SpriteRenderer sr = obj.AddComponent<SpriteRenderer>();
        sr.sprite = GetCircleSprite();
        sr.material = GetAdditiveMaterial();
        sr.sortingOrder = 1999;
        
        Color c = cyanColors[Random.Range(0, cyanColors.Length)];
        c.a = Random.Range(0.6f, 1f);
        sr.color = c;
        
        float spreadX = Random.Range(-0.25f, 0.25f);
        float upwardBias = Random.Range(0.4f, 1f);
        // Velocity is not normalized: x is at most 0.25 either way and y is 0.4 to 1, so start
        // speeds run from about 0.4 to 1.03 units per second, always upward at first.
        Vector2 velDir = new Vector2(spreadX, upwardBias);
        float particleSize = Random.Range(0.35f, 0.6f);
        
        obj.transform.position = position + new Vector2(
            Random.Range(-0.3f, 0.3f),
            Random.Range(-0.15f, 0.15f)
        );
        
        obj.transform.localScale = Vector3.one * particleSize;
        
        // The lifetime of 0.5 to 1 second is stored twice so Update can compute the fraction of
        // life that remains.
        float lt = Random.Range(0.5f, 1f);
        particles.Add(new TrailParticle
        {
            obj = obj,
            sr = sr,
            velocity = velDir,
            lifetime = lt,
            maxLifetime = lt,
            size = particleSize
        });
    }
    
    private void Update()
    {
        // Walking backward lets RemoveAt drop the current entry without skipping the next one.
        for (int i = particles.Count - 1; i >= 0; i--)
        {
            TrailParticle p = particles[i];
            // Unity makes an object destroyed elsewhere compare equal to null, so its stale entry
            // is dropped here before any of its components are touched.
            if (p.obj == null)
            {
                particles.RemoveAt(i);
                continue;
            }
            
            p.obj.transform.position += (Vector3)(p.velocity * Time.deltaTime);
            // Damping is applied per frame, not per second: after 10 frames speed is 0.93 to the
            // tenth, about 48 percent, so the downward pull of 0.05 per second is small beside it.
            p.velocity *= 0.93f;
            p.velocity.y -= 0.05f * Time.deltaTime;
            
            // Alpha is 0.9 times the fraction of life left, and scale is size times its square
            // root, so with a quarter of life left, alpha is 0.225 and scale is half of size.
            float lifeProgress = p.lifetime / p.maxLifetime;
            Color c = p.sr.color;
            c.a = Mathf.Clamp01(lifeProgress * 0.9f);
            p.sr.color = c;
            
            float scale = p.size * Mathf.Sqrt(lifeProgress);
            p.obj.transform.localScale = Vector3.one * scale;
            
            p.lifetime -= Time.deltaTime;
            if (p.lifetime <= 0)
            {
                Destroy(p.obj);
                particles.RemoveAt(i);
            }
        }
    }
    
    void OnDestroy() { _instance = null; }
    
    /// <summary>
    /// The 24x24 dot is built once and cached.
    /// </summary>
    private Sprite GetCircleSprite()
    {
        // The radius is 12 here, so pixel (6,12) gets alpha 0.25, and at 32 pixels per unit the
        // dot spans 0.75 units before scaling.
        if (_cachedCircleSprite != null) return _cachedCircleSprite;
        
        int res = 24;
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
    
    private class TrailParticle
    {
        public GameObject obj;
        public SpriteRenderer sr;
        public Vector2 velocity;
        public float lifetime;
        public float maxLifetime;
        public float size;
    }
}
