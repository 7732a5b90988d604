/*
 * Draws a flame sword slash out of procedural sprite particles. The static Spawn creates a
 * temporary object whose coroutine lays down particle clusters along a sine-shaped arc, then an
 * explosion at the target, then destroys that object. Every particle is its own GameObject
 * parented under GameManager.instance.effects, so it outlives the controller. Each particle gets a
 * BurstParticle with a velocity, lifetime and starting size. All particles share one lazily built
 * additive material and one procedurally drawn soft circle sprite, both held in static fields.
 */
using UnityEngine;
using System.Collections;

public class FlameSwordProjectile : MonoBehaviour
{
    // Static material for additive blending (shared across all instances)
    private static Material _additiveMat;
    // Static circle sprite (shared across all spawns)
    private static Sprite _cachedCircle;

    /// <summary>
    /// Static helper — creates a temporary FlameSwordProjectile that animates
    /// a slash from origin to target, then spawns an impact burst.
    /// </summary>
    public static void Spawn(Vector2 origin, Vector2 target)
    {
        GameObject go = new GameObject("FlameSwordSlash");
        go.transform.position = origin;
        FlameSwordProjectile proj = go.AddComponent<FlameSwordProjectile>();
        // The coroutine runs on the new object's own component, so destroying that object early
        // would stop the sweep.
        proj.StartCoroutine(proj.SlashArc(origin, target));
    }

    private IEnumerator SlashArc(Vector2 origin, Vector2 target)
    {
        // Direction from player to target
        Vector2 dir = (target - origin).normalized;
        Vector2 perp = new Vector2(-dir.y, dir.x); // Perpendicular

        // Slash arc parameters
        int totalSteps = 18;      // Number of wave steps
        float arcWidth = 3.0f;    // Max sine offset
        float arcLength = 5.5f;   // Total forward distance
        float stepDelay = 0.018f; // Time between waves

        for (int i = 0; i < totalSteps; i++)
        {
            // t runs from 0 at i=0 to exactly 1 at i=17, in steps of 1/17.
            float t = (float)i / (totalSteps - 1);
            // Forward progress along the direction
            float forward = t * arcLength;
            // Sine wave offset perpendicular to direction (arc motion)
            float sineOffset = Mathf.Sin(t * Mathf.PI) * arcWidth;
            // Position at this step
            Vector2 pos = origin + dir * forward + perp * (sineOffset - arcWidth * 0.5f);

            // The perpendicular offset is sin(tπ)·3 − 1.5, so it is −1.5 at both ends and close to
            // +1.5 mid-arc. At t=1 the point is origin + dir·5.5 − perp·1.5, which need not be the
            // target, because the impact is placed at the target separately. If target equals
            // origin, dir and perp are zero and every point sits at origin.
            SpawnSlashPoint(pos, t);
            // Each wait resumes no sooner than 0.018 s later and at least one frame later, so the
            // sweep takes at least 18 frames.
            yield return new WaitForSeconds(stepDelay);
        }

        // Spawn final impact burst at target
        SpawnImpact(target);

        // Destroy the arc controller GO
        Destroy(gameObject);
    }

    /// <summary>
    /// Spawns a cluster of 3-8 particles at the slash arc position.
    /// Each group is a dense slash line segment using BurstParticle.
    /// </summary>
    private void SpawnSlashPoint(Vector2 position, float t)
    {
        // sin(tπ) peaks mid-arc, so clusters grow from 3 particles at the ends to 8 near the
        // middle. At i=8, sin is about 0.996, Lerp gives 7.98, which rounds to 8. Size and colour
        // follow the same curve.
        int clusterCount = Mathf.RoundToInt(Mathf.Lerp(3f, 8f, Mathf.Sin(t * Mathf.PI)));

        for (int i = 0; i < clusterCount; i++)
        {
            GameObject particleGo = new GameObject("SlashParticle");
            // GameManager.instance.effects must exist whenever a slash point or impact is spawned.
            particleGo.transform.SetParent(GameManager.instance.effects.transform);
            particleGo.transform.position = position + new Vector2(
                Random.Range(-0.12f, 0.12f),
                Random.Range(-0.12f, 0.12f)
            );

            // Large slash streaks
            float size = Mathf.Lerp(0.5f, 1.5f, Mathf.Sin(t * Mathf.PI))
                         + Random.Range(-0.05f, 0.2f);
            particleGo.transform.localScale = Vector3.one * size;

            SpriteRenderer sr = particleGo.AddComponent<SpriteRenderer>();
            sr.sprite = GetCircleSprite();
            // Cluster particles draw at 2003, below the 2004 cores and above the 2002 impact
            // rings.
            sr.sortingOrder = 2003;
            sr.material = GetAdditiveMat();

            // Hot white → red/orange gradient
            Color col = Color.Lerp(
                new Color(1f, 0.1f, 0f),  // Red
                new Color(1f, 0.9f, 0.2f), // Yellow-white
                Mathf.Sin(t * Mathf.PI)
            );
            col.a = 1f;
            sr.color = col;

            // Slow float upward (rising flame)
            Vector2 vel = new Vector2(
                Random.Range(-0.3f, 0.3f),
                Random.Range(0.2f, 0.8f)
            );

            BurstParticle bp = particleGo.AddComponent<BurstParticle>();
            bp.velocity = vel;
            bp.lifetime = Random.Range(0.25f, 0.50f);
            bp.initialSize = size;
        }

        // Central bright white core
        GameObject core = new GameObject("SlashCore");
        core.transform.SetParent(GameManager.instance.effects.transform);
        core.transform.position = position;

        float coreSize = Mathf.Lerp(0.4f, 1.2f, Mathf.Sin(t * Mathf.PI));
        core.transform.localScale = Vector3.one * coreSize;

        SpriteRenderer coreSr = core.AddComponent<SpriteRenderer>();
        coreSr.sprite = GetCircleSprite();
        coreSr.sortingOrder = 2004;
        coreSr.material = GetAdditiveMat();
        coreSr.color = new Color(1f, 1f, 0.8f, 1f);

        BurstParticle coreBp = core.AddComponent<BurstParticle>();
        coreBp.velocity = Vector2.zero;
        coreBp.lifetime = Random.Range(0.2f, 0.4f);
        coreBp.initialSize = coreSize;
    }

    // ──────────────────────────────────────────────────────────────
    // Impact burst — big fireball explosion at target
    // ──────────────────────────────────────────────────────────────

    private void SpawnImpact(Vector2 position)
    {
        // Inner fireball core — big burst of orange/red
        int innerCount = 30;
        // The 30 inner particles start within ±0.25 of the target. Each picks one of five colours
        // at random and gets a velocity in a random direction with a magnitude from 5 to 15.
        for (int i = 0; i < innerCount; i++)
        {
            GameObject go = new GameObject("FlameBurst");
            go.transform.SetParent(GameManager.instance.effects.transform);
            go.transform.position = position + new Vector2(
                Random.Range(-0.25f, 0.25f),
                Random.Range(-0.25f, 0.25f)
            );

            float size = Random.Range(0.4f, 1.0f);
            go.transform.localScale = Vector3.one * size;

            SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
            sr.sprite = GetCircleSprite();
            sr.sortingOrder = 2003;
            sr.material = GetAdditiveMat();

            Color[] burstColors = new Color[] {
                new Color(1f, 0.1f, 0f),   // Red
                new Color(1f, 0.4f, 0f),   // Orange-red
                new Color(1f, 0.7f, 0f),   // Orange
                new Color(1f, 0.9f, 0.1f), // Yellow
                new Color(1f, 1f, 1f),     // White core
            };
            sr.color = burstColors[Random.Range(0, burstColors.Length)];

            // Omnidirectional burst
            float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
            float speed = Random.Range(5f, 15f);
            Vector2 vel = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * speed;

            BurstParticle bp = go.AddComponent<BurstParticle>();
            bp.velocity = vel;
            bp.lifetime = Random.Range(0.3f, 0.6f);
            bp.initialSize = size;
        }

        // Outer ring of fire (wider, slower)
        int[] ringSizes = new int[] { 12, 16, 20 };
        // These arrays are parallel and indexed by ring, and the loop below assumes three entries
        // in each. Ring 0 is the fastest, smallest and shortest-lived yellow ring; ring 2 is the
        // slowest, longest-lived red one.
        float[] ringSpeeds = new float[] { 15f, 11f, 7f };
        float[] ringStarts  = new float[] { 0.35f, 0.55f, 0.75f };
        float[] ringLifetimes = new float[] { 0.28f, 0.42f, 0.56f };
        Color[] ringColors   = new Color[] {
            new Color(1f, 0.9f, 0f),
            new Color(1f, 0.4f, 0f),
            new Color(1f, 0.1f, 0f),
        };

        for (int ring = 0; ring < 3; ring++)
        {
            int count = ringSizes[ring];
            for (int i = 0; i < count; i++)
            {
                // Angles are evenly spaced: 30°, 22.5° and 18° apart for rings of 12, 16 and 20,
                // which gives 48 ring particles.
                float angle = (float)i / count * 360f * Mathf.Deg2Rad;
                GameObject go = new GameObject("FlameRing");
                go.transform.SetParent(GameManager.instance.effects.transform);
                go.transform.position = position;

                float size = ringStarts[ring] + Random.Range(-0.05f, 0.05f);
                go.transform.localScale = Vector3.one * size;

                SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
                sr.sprite = GetCircleSprite();
                sr.sortingOrder = 2002;
                sr.material = GetAdditiveMat();
                sr.color = ringColors[ring];

                float speed = ringSpeeds[ring] + Random.Range(-1f, 1f);
                Vector2 vel = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * speed;

                BurstParticle bp = go.AddComponent<BurstParticle>();
                bp.velocity = vel;
                bp.lifetime = ringLifetimes[ring];
                bp.initialSize = size;
            }
        }

        // Bright white-yellow central flare — very bright circle
        for (int i = 0; i < 4; i++)
        {
            GameObject core = new GameObject("FlameCore");
            core.transform.SetParent(GameManager.instance.effects.transform);
            core.transform.position = position;

            float size = Random.Range(0.8f, 1.8f);
            core.transform.localScale = Vector3.one * size;

            SpriteRenderer sr = core.AddComponent<SpriteRenderer>();
            sr.sprite = GetCircleSprite();
            sr.sortingOrder = 2004;
            sr.material = GetAdditiveMat();

            Color[] coreColors = new Color[] {
                new Color(1f, 1f, 1f),       // White
                new Color(1f, 0.9f, 0.3f),   // Yellow-white
                new Color(1f, 0.4f, 0f),     // Orange
            };
            // i % 3 cycles white, yellow-white, orange, then white again for the fourth flare. An
            // impact therefore totals 30 + 48 + 4 = 82 particles.
            sr.color = coreColors[i % coreColors.Length];

            BurstParticle bp = core.AddComponent<BurstParticle>();
            bp.velocity = Vector2.zero;
            bp.lifetime = Random.Range(0.1f, 0.2f);
            bp.initialSize = size;
        }
    }

    /// <summary>
    /// Gets or creates a shared additive-blend material.
    /// </summary>
    private Material GetAdditiveMat()
    {
        // Built once and kept in a static field, so every instance and every later spawn reuses
        // the same material.
        if (_additiveMat != null) return _additiveMat;

        _additiveMat = new Material(Shader.Find("Sprites/Default"));
        // A source factor of alpha and a destination factor of one add each sprite's colour onto
        // what lies behind it, so overlapping particles brighten.
        _additiveMat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
        _additiveMat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.One);
        _additiveMat.SetInt("_ZWrite", 0);
        return _additiveMat;
    }

    /// <summary>
    /// Gets or creates a cached soft-edge circle sprite.
    /// </summary>
    private Sprite GetCircleSprite()
    {
        // Cached the same way as the material, so the texture is drawn only once.
        if (_cachedCircle != null) return _cachedCircle;

        int res = 16;
        Texture2D tex = new Texture2D(res, res);
        tex.filterMode = FilterMode.Bilinear;

        float center = res / 2f;
        for (int y = 0; y < res; y++)
        {
            for (int x = 0; x < res; x++)
            {
                float dist = Vector2.Distance(new Vector2(x, y), new Vector2(center, center));
                // Alpha falls from 1 at the centre to 0 at a radius of 8 pixels and is then
                // squared for a soft edge. A pixel 4 away gets 0.5 squared = 0.25, and the corner
                // pixels clamp to 0.
                float alpha = Mathf.Clamp01(1f - (dist / center));
                alpha *= alpha;
                tex.SetPixel(x, y, new Color(1, 1, 1, alpha));
            }
        }
        // The SetPixel writes take effect on the texture only after Apply.
        tex.Apply();

        // At 32 pixels per unit, the 16-pixel sprite spans 0.5 world units at scale 1, so a
        // localScale of 1.5 draws it 0.75 units wide.
        _cachedCircle = Sprite.Create(tex, new Rect(0, 0, res, res), new Vector2(0.5f, 0.5f), 32f);
        return _cachedCircle;
    }
}
