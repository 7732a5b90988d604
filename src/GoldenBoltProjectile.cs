/*
 * Drives a spinning projectile that flies to a fixed point, scatters golden sparks there, then
 * homes back onto its owner and destroys itself. Spawn builds the GameObject with a sprite and
 * this component, and sets the target and the owner. Update runs the two phases and switches once,
 * on arrival. SpawnBurst hands each spark to a BurstParticle component; all bolts share one static
 * additive material and one static dot sprite.
 */
using UnityEngine;

/// <summary>
/// Golden bolt that flies from player to target, bursts, then returns to its owner.
/// </summary>
public class GoldenBoltProjectile : MonoBehaviour
{
    private Vector2 _target;
    /// <summary>
    /// Outbound speed; it is reset to 10 on arrival and then grows during the return.
    /// </summary>
    private float _speed = 14f;
    private bool _returning = false;
    /// <summary>
    /// Set just before Destroy, so any further Update call on this object returns at once.
    /// </summary>
    private bool _done = false;
    private SpriteRenderer _sr;
    private int _ownerID;
    private static Material _additiveMat;
    private static Sprite _cachedCircle;

    public static void Spawn(Vector2 origin, Vector2 target, int ownerID)
    {
        GameObject proj = new GameObject("GoldenBoltProjectile");
        proj.transform.position = origin;

        SpriteRenderer sr = proj.AddComponent<SpriteRenderer>();
        sr.sprite = GameManager.instance.items[536].texture;
        sr.sortingOrder = 2002;
        proj.transform.localScale = Vector3.one * 1.5f;

        GoldenBoltProjectile script = proj.AddComponent<GoldenBoltProjectile>();
        script._target = target;
        script._sr = sr;
        script._ownerID = ownerID;
    }

    private void Update()
    {
        if (_done) return;
        // 720 degrees per second is two full turns each second, in both phases.
        transform.Rotate(0f, 0f, 720f * Time.deltaTime);

        if (!_returning)
        {
            transform.position = Vector2.MoveTowards(transform.position, _target, _speed * Time.deltaTime);
            // The 0.15 arrival radius triggers the burst only once, because _returning then sends
            // later frames to the other branch.
            if (Vector2.Distance(transform.position, _target) < 0.15f)
            {
                SpawnBurst(_target);
                _returning = true;
                _speed = 10f;
            }
        }
        else
        {
            // If the owner is gone from the players dictionary, the bolt destroys itself; indexing
            // the missing key would throw.
            if (!GameManager.players.ContainsKey(_ownerID))
            {
                _done = true;
                Destroy(gameObject);
                return;
            }
            Vector2 pos = GameManager.players[_ownerID].gameObject.transform.position;
            transform.position = Vector2.MoveTowards(transform.position, pos, _speed * Time.deltaTime);
            // Speed starts at 10 and gains 15 per second, reaching 25 after one second, so the
            // bolt closes in faster the longer it chases.
            _speed += 15f * Time.deltaTime;
            if (Vector2.Distance(transform.position, pos) < 0.3f)
            {
                _done = true;
                Destroy(gameObject);
            }
        }
    }

    private void SpawnBurst(Vector2 position)
    {
        // Each of the 20 sparks is its own GameObject under the effects object, starting within
        // 0.2 of the point on each axis.
        for (int i = 0; i < 20; i++)
        {
            GameObject p = new GameObject("GoldBurst");
            p.transform.SetParent(GameManager.instance.effects.transform);
            p.transform.position = position + new Vector2(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f));

            float size = Random.Range(0.4f, 0.8f);
            p.transform.localScale = Vector3.one * size;

            SpriteRenderer sr = p.AddComponent<SpriteRenderer>();
            sr.sprite = GetCircleSprite();
            sr.sortingOrder = 2002;

            // Every spark shares one additive material (SrcAlpha, One), so overlapping sparks
            // brighten rather than cover each other.
            if (_additiveMat == null)
            {
                _additiveMat = new Material(Shader.Find("Sprites/Default"));
                _additiveMat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                _additiveMat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.One);
                _additiveMat.SetInt("_ZWrite", 0);
            }
            sr.material = _additiveMat;

            Color[] colors = {
                new Color(1f, 1f, 0.3f), new Color(1f, 0.9f, 0f), new Color(1f, 0.75f, 0f), new Color(1f, 1f, 0.8f), new Color(1f, 1f, 1f)
            };
            sr.color = colors[Random.Range(0, colors.Length)];

            // A uniform random angle with a speed of 3 to 9 scatters sparks in every direction; an
            // angle of 90 degrees and a speed of 5 give the velocity (0, 5).
            float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
            float speed = Random.Range(3f, 9f);
            Vector2 vel = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * speed;

            // The velocity, a lifetime of 0.3 to 0.55 and the starting size are handed to the
            // BurstParticle component on the spark.
            BurstParticle bp = p.AddComponent<BurstParticle>();
            bp.velocity = vel;
            bp.lifetime = Random.Range(0.3f, 0.55f);
            bp.initialSize = size;
        }
    }

    /// <summary>
    /// Builds a 16x16 soft dot whose alpha falls off quadratically from the centre, once, and
    /// reuses it on every later call.
    /// </summary>
    private Sprite GetCircleSprite()
    {
        if (_cachedCircle != null) return _cachedCircle;

        int res = 16;
        Texture2D tex = new Texture2D(res, res);
        tex.filterMode = FilterMode.Bilinear;
        float c = res / 2f;
        for (int y = 0; y < res; y++)
        for (int x = 0; x < res; x++)
        {
            float dist = Vector2.Distance(new Vector2(x, y), new Vector2(c, c));
            float alpha = Mathf.Clamp01(1f - dist / c); alpha *= alpha;
            tex.SetPixel(x, y, new Color(1f, 1f, 1f, alpha));
        }
        tex.Apply();
        _cachedCircle = Sprite.Create(tex, new Rect(0, 0, res, res), new Vector2(0.5f, 0.5f), 32f);
        return _cachedCircle;
    }
}
