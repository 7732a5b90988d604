/*
 * Spawns a glowing projectile that flies straight from an origin to a target point. Each frame it
 * leaves trail and zap particles, and on arrival it bursts into a layered impact effect. Every
 * visible piece is a new GameObject built from the same cached soft-circle sprite and shared
 * material, and its motion settings are handed to a BurstParticle component. Effect particles are
 * parented under GameManager.instance.effects, so that object must exist before any spawn. The
 * static idle and trail-move helpers reuse the same recipe without a projectile.
 */
using UnityEngine;

public class LightningBulletProjectile : MonoBehaviour
{
    private Vector2 _target;
    /// <summary>
    /// Units per second; at 60 frames per second one step covers about 0.58 units.
    /// </summary>
    private float _speed = 35f;
    /// <summary>
    /// Set once the target is reached, so Update does nothing more before the Destroy takes effect
    /// at the end of the frame.
    /// </summary>
    private bool _arrived = false;
    private SpriteRenderer _sr;

    /// <summary>
    /// Palette shared by the trail, burst, idle and trail-move particles; indexes come from the
    /// integer Random.Range, whose upper bound is exclusive, so all five entries can be picked.
    /// </summary>
    private static readonly Color[] lightningColors = new Color[]
    {
        new Color(0.5f, 0.8f, 1f),
        new Color(0.7f, 0.9f, 1f),
        new Color(1f, 1f, 1f),
        new Color(0.3f, 0.7f, 1f),
        new Color(0.8f, 1f, 1f)
    };

    /// <summary>
    /// Builds the bullet at origin with the shared sprite and material, then attaches this
    /// component and gives it the target; from then on Update drives everything.
    /// </summary>
    public static void Spawn(Vector2 origin, Vector2 target)
    {
        GameObject obj = new GameObject("LightningBullet");
        obj.transform.position = origin;

        SpriteRenderer sr = obj.AddComponent<SpriteRenderer>();
        sr.sprite = GetCircleSprite();
        sr.material = GetAdditiveMaterial();
        // Sorting orders stack the layers: 1999 idle and trail-move puffs, 2001 zaps, 2002 trail
        // and rings, 2003 bullet and burst, 2004 core flash, with higher values drawn on top.
        sr.sortingOrder = 2003;

        Color c = lightningColors[Random.Range(0, lightningColors.Length)];
        c.a = 1f;
        sr.color = c;
        // Boost color brightness
        sr.color = new Color(1f, 1f, 1f, 1f);

        obj.transform.localScale = Vector3.one * 1f;

        LightningBulletProjectile proj = obj.AddComponent<LightningBulletProjectile>();
        proj._target = target;
        proj._sr = sr;
    }

    void Update()
    {
        if (_arrived) return;

        // Trail particles behind bullet
        SpawnTrailParticle(transform.position);
        // Random.value lies between 0 and 1, so a zap spawns on roughly 40% of frames while a
        // trail puff spawns every frame; the particle count therefore grows with frame rate.
        if (Random.value > 0.6f)
            SpawnZap(transform.position);

        // MoveTowards never overshoots, so once the target is within one step the position lands
        // exactly on it and the distance check below passes.
        transform.position = Vector2.MoveTowards(transform.position, _target, _speed * Time.deltaTime);

        // The 0.15 tolerance can end the flight a little early when a step stops close enough.
        if (Vector2.Distance(transform.position, _target) < 0.15f)
        {
            _arrived = true;
            // The impact uses the exact target rather than the current position, which can differ
            // by up to the 0.15 tolerance.
            SpawnImpact(_target);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Drops one puff jittered by up to ±0.08, with a drift of at most 0.3 per axis and a 0.25–0.5
    /// s lifetime. It is parented to the effects object rather than the bullet, so destroying the
    /// bullet leaves it in place.
    /// </summary>
    void SpawnTrailParticle(Vector2 position)
    {
        GameObject p = new GameObject("LightningTrail");
        p.transform.SetParent(GameManager.instance.effects.transform);
        p.transform.position = position + new Vector2(Random.Range(-0.08f, 0.08f), Random.Range(-0.08f, 0.08f));
        float sz = Random.Range(0.5f, 1.0f);
        p.transform.localScale = Vector3.one * sz;

        SpriteRenderer sr = p.AddComponent<SpriteRenderer>();
        sr.sprite = GetCircleSprite();
        sr.material = GetAdditiveMaterial();
        sr.sortingOrder = 2002;
        sr.color = lightningColors[Random.Range(0, lightningColors.Length)];

        BurstParticle particle = p.AddComponent<BurstParticle>();
        particle.velocity = new Vector2(Random.Range(-0.3f, 0.3f), Random.Range(-0.3f, 0.3f));
        particle.lifetime = Random.Range(0.25f, 0.5f);
        particle.initialSize = sz;
    }

    /// <summary>
    /// Small spark: the random angle is converted to radians, the direction is scaled to 1–4 units
    /// per second, and the lifetime is a very short 0.05–0.12 s.
    /// </summary>
    void SpawnZap(Vector2 position)
    {
        GameObject zap = new GameObject("LightningZap");
        zap.transform.SetParent(GameManager.instance.effects.transform);
        zap.transform.position = position;
        var size = Random.Range(0.08f, 0.18f);
        zap.transform.localScale = Vector3.one * size;

        SpriteRenderer sr = zap.AddComponent<SpriteRenderer>();
        sr.sprite = GetCircleSprite();
        sr.material = GetAdditiveMaterial();
        sr.sortingOrder = 2001;
        sr.color = new Color(0.6f, 0.9f, 1f, 1f);

        float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
        Vector2 vel = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * Random.Range(1f, 4f);

        BurstParticle particle = zap.AddComponent<BurstParticle>();
        particle.velocity = vel;
        particle.lifetime = Random.Range(0.05f, 0.12f);
        particle.initialSize = size;
    }

    /// <summary>
    /// Builds the arrival effect in three layers, 73 objects in all: 35 random burst particles, two
    /// evenly spaced rings of 14 and 20, and 4 stationary core flashes.
    /// </summary>
    void SpawnImpact(Vector2 position)
    {
        // === Big explosion burst ===
        int burstCount = 35;
        for (int i = 0; i < burstCount; i++)
        {
            GameObject p = new GameObject("LightningBurst");
            p.transform.SetParent(GameManager.instance.effects.transform);
            p.transform.position = position + new Vector2(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f));
            float sz = Random.Range(0.6f, 1.4f);
            p.transform.localScale = Vector3.one * sz;

            SpriteRenderer sr = p.AddComponent<SpriteRenderer>();
            sr.sprite = GetCircleSprite();
            sr.material = GetAdditiveMaterial();
            sr.sortingOrder = 2003;
            sr.color = lightningColors[Random.Range(0, lightningColors.Length)];

            float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
            // Speeds of 6–16 make the burst spread much faster than the trail puffs.
            float speed = Random.Range(6f, 16f);
            Vector2 vel = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * speed;

            BurstParticle particle = p.AddComponent<BurstParticle>();
            particle.velocity = vel;
            particle.lifetime = Random.Range(0.3f, 0.6f);
            particle.initialSize = sz;
        }

        // Double ring wave
        int[] ringCounts = { 14, 20 };
        // Index 0 is the inner ring: fewer, smaller, faster, white particles living 0.28 s. Index
        // 1 is 20 slower blue particles living 0.42 s. All four arrays must hold at least as many
        // entries as the loop count of 2.
        float[] ringSpeeds = { 16f, 10f };
        float[] ringSizes = { 0.25f, 0.4f };
        float[] ringLifetimes = { 0.28f, 0.42f };

        for (int r = 0; r < 2; r++)
        {
            int count = ringCounts[r];
            for (int i = 0; i < count; i++)
            {
                // Even spacing around the circle: the 14-particle ring steps by 360/14 ≈ 25.7° and
                // the 20-particle ring by 18°.
                float angle = (i / (float)count) * 360f * Mathf.Deg2Rad;

                GameObject p = new GameObject("LightningRing");
                p.transform.SetParent(GameManager.instance.effects.transform);
                p.transform.position = position;
                float sz = ringSizes[r] + Random.Range(-0.05f, 0.05f);
                p.transform.localScale = Vector3.one * sz;

                SpriteRenderer sr = p.AddComponent<SpriteRenderer>();
                sr.sprite = GetCircleSprite();
                sr.material = GetAdditiveMaterial();
                sr.sortingOrder = 2002;
                sr.color = r == 0 ? new Color(1f, 1f, 1f, 1f) : new Color(0.4f, 0.8f, 1f, 1f);

                // A speed jitter of ±1 keeps the ring from looking perfectly uniform while staying
                // near its base speed.
                float speed = ringSpeeds[r] + Random.Range(-1f, 1f);
                Vector2 vel = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * speed;

                BurstParticle particle = p.AddComponent<BurstParticle>();
                particle.velocity = vel;
                particle.lifetime = ringLifetimes[r];
                particle.initialSize = sz;
            }
        }

        // Central flash
        for (int i = 0; i < 4; i++)
        {
            GameObject flash = new GameObject("LightningCore");
            flash.transform.SetParent(GameManager.instance.effects.transform);
            flash.transform.position = position + new Vector2(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f));
            float sz = Random.Range(1f, 2f);
            flash.transform.localScale = Vector3.one * sz;

            SpriteRenderer sr = flash.AddComponent<SpriteRenderer>();
            sr.sprite = GetCircleSprite();
            sr.material = GetAdditiveMaterial();
            sr.sortingOrder = 2004;
            // i % 3 cycles white, pale blue, blue, so the fourth flash (i = 3) is white again.
            sr.color = new Color[] { new Color(1f, 1f, 1f), new Color(0.7f, 0.9f, 1f), new Color(0.4f, 0.8f, 1f) }[i % 3];

            BurstParticle particle = flash.AddComponent<BurstParticle>();
            // Zero velocity keeps each flash in place for its 0.1–0.2 s life.
            particle.velocity = Vector2.zero;
            particle.lifetime = Random.Range(0.1f, 0.2f);
            particle.initialSize = sz;
        }
    }

    /// <summary>
    /// Created lazily and shared by every renderer in this file, so a change to it affects all of
    /// them.
    /// </summary>
    static Material _additiveMat;

    /// <summary>
    /// On the first call, creates the material from the Sprites/Default shader and sets the source
    /// blend to SrcAlpha and the destination blend to One. Later calls return the same instance.
    /// </summary>
    internal static Material GetAdditiveMaterial()
    {
        if (_additiveMat != null) return _additiveMat;
        _additiveMat = new Material(Shader.Find("Sprites/Default"));
        _additiveMat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
        _additiveMat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.One);
        _additiveMat.SetInt("_ZWrite", 0);
        return _additiveMat;
    }

    /// <summary>
    /// Emits 3–5 puffs (the integer Random.Range excludes 6) around a point, spread wider
    /// horizontally (±0.3) than vertically (±0.2).
    /// </summary>
    public static void SpawnIdleEffect(Vector2 position)
    {
        int count = Random.Range(3, 6);
        for (int i = 0; i < count; i++)
        {
            GameObject p = new GameObject("LightningIdle");
            p.transform.SetParent(GameManager.instance.effects.transform);
            p.transform.position = position + new Vector2(Random.Range(-0.3f, 0.3f), Random.Range(-0.2f, 0.2f));
            float sz = Random.Range(0.6f, 1.2f);
            p.transform.localScale = Vector3.one * sz;

            SpriteRenderer sr = p.AddComponent<SpriteRenderer>();
            sr.sprite = GetCircleSprite();
            sr.material = GetAdditiveMaterial();
            sr.sortingOrder = 1999;
            sr.color = lightningColors[Random.Range(0, lightningColors.Length)];

            float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
            Vector2 vel = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * Random.Range(1f, 3f);

            BurstParticle particle = p.AddComponent<BurstParticle>();
            particle.velocity = vel;
            particle.lifetime = Random.Range(0.3f, 0.6f);
            particle.initialSize = sz;
        }
    }

    /// <summary>
    /// Same recipe as the idle effect but denser and larger: 8–13 puffs, sizes 0.8–1.6, speeds
    /// 1.5–4 and lifetimes 0.35–0.65 s.
    /// </summary>
    public static void SpawnTrailEffect(Vector2 position)
    {
        int count = Random.Range(8, 14);
        for (int i = 0; i < count; i++)
        {
            GameObject p = new GameObject("LightningTrailMove");
            p.transform.SetParent(GameManager.instance.effects.transform);
            p.transform.position = position + new Vector2(Random.Range(-0.25f, 0.25f), Random.Range(-0.2f, 0.2f));
            float sz = Random.Range(0.8f, 1.6f);
            p.transform.localScale = Vector3.one * sz;

            SpriteRenderer sr = p.AddComponent<SpriteRenderer>();
            sr.sprite = GetCircleSprite();
            sr.material = GetAdditiveMaterial();
            sr.sortingOrder = 1999;
            sr.color = lightningColors[Random.Range(0, lightningColors.Length)];

            float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
            Vector2 vel = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * Random.Range(1.5f, 4f);

            BurstParticle particle = p.AddComponent<BurstParticle>();
            particle.velocity = vel;
            particle.lifetime = Random.Range(0.35f, 0.65f);
            particle.initialSize = sz;
        }
    }

    static Sprite _cachedCircle;

    /// <summary>
    /// Builds a 16×16 white texture whose alpha falls off quadratically from the centre at 8. Pixel
    /// (8,8) gets alpha 1; (12,8) is 4 away, giving (1 − 4/8)² = 0.25; pixels 8 or more away, such
    /// as the corners, get 0.
    /// </summary>
    internal static Sprite GetCircleSprite()
    {
        if (_cachedCircle != null) return _cachedCircle;

        int size = 16;
        Texture2D tex = new Texture2D(size, size);
        tex.filterMode = FilterMode.Bilinear;
        float center = size / 2f;
        for (int y = 0; y < size; y++)
            for (int x = 0; x < size; x++)
            {
                float dist = Vector2.Distance(new Vector2(x, y), new Vector2(center, center));
                float alpha = Mathf.Clamp01(1f - dist / center);
                alpha = alpha * alpha; // falloff
                tex.SetPixel(x, y, new Color(1f, 1f, 1f, alpha));
            }
        // Apply uploads the SetPixel changes; without it the sprite would not show the computed
        // alpha.
        tex.Apply();
        // A centre pivot and 32 pixels per unit make the sprite 0.5 world units wide at scale 1.
        _cachedCircle = Sprite.Create(tex, new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f), 32f);
        return _cachedCircle;
    }
}
