/*
 * Flies a spinning trident sprite from an origin to a target point, then bursts particles there
 * and destroys itself. Spawn builds the GameObject and sets the target and renderer right after
 * AddComponent, before any Update runs.
 */
using UnityEngine;

public class TridentProjectile : MonoBehaviour
{
    private Vector2 _target;
    private SpriteRenderer _sr;
    private bool _arrived = false;
    private float _speed = 12f;

    public static void Spawn(Vector2 origin, Vector2 target)
    {
        GameObject obj = new GameObject("TridentProjectile");
        obj.transform.position = origin;

        SpriteRenderer sr = obj.AddComponent<SpriteRenderer>();
        sr.sprite = GameManager.instance.items[499].texture;
        sr.sortingOrder = 2002;

        // Make the trident larger so it's visible
        obj.transform.localScale = Vector3.one * 1.6f;

        // Rotate so it faces the direction of travel
        Vector2 dir = (target - origin).normalized;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        // The rotation is the heading minus 45 degrees, so travelling straight up (90°) gives a
        // 45° rotation.
        obj.transform.rotation = Quaternion.Euler(0f, 0f, angle - 45f);

        TridentProjectile proj = obj.AddComponent<TridentProjectile>();
        proj._target = target;
        proj._sr = sr;
    }

    void Update()
    {
        // Destroy takes effect only at the end of the frame, so this flag stops a second splash.
        if (_arrived) return;

        // At 12 units per second, a 6-unit flight takes about half a second.
        transform.position = Vector2.MoveTowards(transform.position, _target, _speed * Time.deltaTime);
        transform.Rotate(0, 0, 600f * Time.deltaTime); // spin the trident

        if (Vector2.Distance(transform.position, _target) < 0.1f)
        {
            _arrived = true;
            SpawnSplash();
            Destroy(gameObject);
        }
    }

    private void SpawnSplash()
    {
        // Burst of particles on impact
        for (int i = 0; i < 3; i++)
            DeepseaParticleSystem.SpawnIdle(_target);
    }
}
